/*
 * A view model for the role-management screen: a bindable Roles list plus a selected role whose
 * state drives the screen's derived flags. The SelectedRole setter moves a PropertyChanged
 * subscription from the outgoing role to the incoming one. The handler re-raises the matching
 * derived property when the role's Role, IsNew or Id changes, so the name and permissions refresh
 * without reselecting the role.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Users.UAC
{
    public class UIManageRoles : UIObject
    {
        #region Private Fields

        private UIUACUserRole _selectedRole;

        #endregion Private Fields

        #region Constructors
        public UIManageRoles()
        {
            Roles = new BindingList<UIUACUserRole>();
        }
        #endregion Constructors

        #region Public Properties

        public UIUACUserRole SelectedRole
        {
            get { return _selectedRole; }
            set
            {
                if (_selectedRole == value)
                    return;

                // The outgoing role is unhooked before the swap, so edits to a deselected role no
                // longer raise notifications here and that role's event no longer holds a
                // reference to this object.
                if (_selectedRole != null)
                {
                    _selectedRole.PropertyChanged -= _selectedRole_PropertyChanged;
                }

                _selectedRole = value;

                if (_selectedRole != null)
                {
                    _selectedRole.PropertyChanged += _selectedRole_PropertyChanged;
                }

                OnPropertyChanged("SelectedRole");
            }
        }

        [DependsOn("SelectedRole")]
        public bool SelectedRoleIsSystem => HasSelectedRole && SelectedRole.IsSystemRole;

        [DependsOn("SelectedRole")]
        public bool SelectedRoleIsCustom => HasSelectedRole && !SelectedRole.IsSystemRole;

        [DependsOn("SelectedRole")]
        public bool HasSelectedRole => SelectedRole != null;

        /// <summary>
        /// A role that is still new cannot be duplicated; when its IsNew flag flips, the handler
        /// below re-announces this property.
        /// </summary>
        [DependsOn("HasSelectedRole")]
        public bool AllowDuplicateRole => HasSelectedRole && !SelectedRole.IsNew;

        [DependsOn("SelectedRole")]
        public bool AllowChangeEntitlements
        {
            get
            {
                if (!HasSelectedRole) return false;
                if (!SelectedRole.SystemRoleId.HasValue) return true; // custom role
                // Only the system administrator role is locked here; unlike UIManageRoleDetails,
                // advisor roles stay editable.
                if (SelectedRole.SystemRoleId == SystemRoleId.SystemAdministrator) return false;
                return true;
            }
        }

        [DependsOn("SelectedRole")]
        public string SelectedRoleName
        {
            get
            {
                if (!HasSelectedRole) return string.Empty;

                return SelectedRole.Role;
            }
        }

        #endregion Public Properties

        #region Event Handlers

        private void _selectedRole_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as exact strings, so renaming Role, IsNew or Id on the
            // role silently stops these forwards; any other name is ignored.
            switch (e.PropertyName)
            {
                case "Role":
                    OnPropertyChanged("SelectedRoleName");
                    break;
                case "IsNew":
                    OnPropertyChanged("AllowDuplicateRole");
                    break;
                case "Id":
                    OnPropertyChanged("AllowChangeEntitlements");
                    break;
            }
        }

        #endregion Event Handlers

        #region Public Properties

        /// <summary>
        /// Assigned once in the constructor, and the private setter keeps that same BindingList for
        /// bindings.
        /// </summary>
        public BindingList<UIUACUserRole> Roles { get; private set; }

        #endregion Public Properties
    }
}
