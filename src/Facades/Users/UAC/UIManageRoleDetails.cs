/*
 * A view model for the role-details screen holding the selected role, the selected entitlement
 * group, the full entitlement list and a bindable filtered list. Each of the three setters ignores
 * reassignment of the same reference; otherwise it raises its own dedicated event and then
 * PropertyChanged. DependsOn attributes mark which derived properties hang on those three values.
 * FilteredEntitlements is one instance kept for the object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Users.UAC
{
    public class UIManageRoleDetails : UIObject
    {
        #region Private Fields

        private UIUACUserRole _selectedRole;
        private EntitlementGroup _selectedEntitlementGroup;

        #endregion Private Fields

        #region Public Events
        public event EventHandler SelectedRoleChanged;
        protected virtual void OnSelectedRoleChanged()
        {
            // The delegate is copied to a local before the null check, so an unsubscribe on
            // another thread cannot null it between the check and the call; the two handlers below
            // follow the same pattern.
            EventHandler handler = SelectedRoleChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public event EventHandler SelectedEntitlementGroupChanged;
        protected virtual void OnSelectedEntitlementGroupChanged()
        {
            EventHandler handler = SelectedEntitlementGroupChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public event EventHandler EntitlementsChanged;
        protected virtual void OnEntitlementsChanged()
        {
            EventHandler handler = EntitlementsChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion Public Events

        #region Constructors
        public UIManageRoleDetails()
        {
            // The setter is private and nothing here reassigns it, so UI bindings to this instance
            // stay valid for the object's lifetime.
            FilteredEntitlements = new BindingList<UIEntitlement>();
        }
        #endregion Constructors

        #region Public Properties

        public UIUACUserRole SelectedRole
        {
            get { return _selectedRole; }
            set
            {
                // Equality here is by reference, so only a different role object triggers
                // SelectedRoleChanged and then PropertyChanged, in that order.
                if (_selectedRole == value)
                    return;
                _selectedRole = value;
                OnSelectedRoleChanged();
                OnPropertyChanged("SelectedRole");
            }
        }

        [DependsOn("SelectedRole")]
        public bool HasSelectedRole => (SelectedRole != null);

        [DependsOn("SelectedRole")]
        public bool AllowChangeEntitlements
        {
            get
            {
                if (HasSelectedRole)
                {
                    // System administrator and advisor roles are locked, and every other selected
                    // role may edit entitlements. For example, a custom role with a null
                    // SystemRoleId compares unequal to both and yields true.
                    return SelectedRole.SystemRoleId == SystemRoleId.SystemAdministrator ? false 
                        : SelectedRole.SystemRoleId == SystemRoleId.Advisor ? false
                          : true;
                }
                return false;
            }
        }


        [DependsOn("Entitlements")]
        public EntitlementGroup SelectedEntitlementGroup
        {
            get { return _selectedEntitlementGroup; }
            set
            {
                // Re-selecting the current group does nothing, so SelectedEntitlementGroupChanged
                // fires only when the group actually differs.
                if (_selectedEntitlementGroup == value)
                    return;
                _selectedEntitlementGroup = value;
                OnSelectedEntitlementGroupChanged();
                OnPropertyChanged("SelectedEntitlementGroup");
            }
        }

        [DependsOn("Entitlements", "SelectedEntitlementGroup")]
        public BindingList<UIEntitlement> FilteredEntitlements { get; private set; }

        private List<UIEntitlement> _entitlements;
        public List<UIEntitlement> Entitlements
        {
            get { return _entitlements; }
            set
            {
                // Only a new list reference raises EntitlementsChanged and PropertyChanged; adding
                // to or removing from the existing list in place raises neither.
                if (_entitlements == value)
                    return;
                _entitlements = value;
                OnEntitlementsChanged();
                OnPropertyChanged("Entitlements");
            }
        }

        #endregion Public Properties
    }
}
