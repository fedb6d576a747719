/*
 * Edits a user role in the access-control UI and keeps the role name in its own field rather than
 * on the wrapped IRole. Edits stay local until ApplyChangesToBusinessObject copies the name
 * across, and ResetToBusinessObjectValues pulls it back. Setting Role to a new value marks the
 * wrapper dirty and raises a change notice.
 */
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Users.UAC
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIUACUserRole : UIObject<IRole>, IUICheckable
  {
    public int Id { get; set; }
    private string _role;

    public SystemRoleId? SystemRoleId { get; set; }

    public string Role
    {
      get { return _role; }
      set
      {
        // Assigning the same name does nothing, so it neither marks the wrapper dirty nor raises a
        // notice.
        if (_role == value)
          return;
        _role = value;
        IsDirty = true;
        OnPropertyChanged("Role");
      }
    }

    public string Description { get; set; }
    public bool Checked { get; set; }
    public bool ReadOnly { get; set; }
    public bool IsSystemRole { get; set; }

    private bool _isNew;

    public bool IsNew
    {
      get { return _isNew; }
      set
      {
        if (_isNew == value)
          return;
        _isNew = value;
        OnPropertyChanged("IsNew");
      }
    }

    /// <summary>
    /// Both sync methods do nothing when no business object is attached.
    /// </summary>
    public void ApplyChangesToBusinessObject()
    {
      if (BusinessObject != null)
        BusinessObject.Name = Role;
    }

    /// <summary>
    /// This goes through the Role setter, so a reset that changes the name also sets IsDirty and
    /// raises a change notice.
    /// </summary>
    public void ResetToBusinessObjectValues()
    {
      if (BusinessObject != null)
        Role = BusinessObject.Name;
    }

    /// <summary>
    /// Evaluates to false when SystemRoleId is null, because a lifted equality test against a
    /// non-null value is false.
    /// </summary>
    public bool IsAdministrator => SystemRoleId == VALNEVIK.Huxley.API.Enums.SystemRoleId.Administrator;
  }
}
