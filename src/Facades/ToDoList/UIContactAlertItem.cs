/*
 * Presents one contact alert row for a to-do list. It forwards the list entity's fields read-only
 * and adds a localised card-type label. It also carries checkbox state through IUICheckable.
 * Checked and ReadOnly are held only on this wrapper and are never written to the business object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIContactAlertItem : UIObject<IContactAlertList>, IUICheckable
  {
    public UIContactAlertItem(IContactAlertList contactAlertItem)
      : base(contactAlertItem)
    {
    }

    public int Id { get { return BusinessObject.Id; } }
    public int CardId { get { return BusinessObject.CardId; } }
    public string Name { get { return BusinessObject.Name; } }
    public int Overdue { get { return BusinessObject.Overdue; } }
    public CardType Type { get { return BusinessObject.Type; } }

    public string TypeText
    {
      get
      {
        // The label depends on the context's product profile, so the same card type can read
        // differently under different profiles.
        return Type.GetLocalisedText(Context.ProductProfile);
      }
    }

    public DateTime Date { get { return BusinessObject.Date; } }
    public DateTime RecontactDate { get { return BusinessObject.RecontactDate; } }

    /// <summary>
    /// Returns the row Id as the identity, so the result is never null.
    /// </summary>
    public override int? GetIdentity()
    {
      return Id;
    }

    public bool Checked { get; set; }
    public bool ReadOnly { get; set; }
  }
}
