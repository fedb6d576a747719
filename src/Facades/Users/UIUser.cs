/*
 * A user facade over an IUser record. Most properties read or write straight through to that
 * record, while the entitlement checks run against a local collection that starts empty and is
 * exposed through Entitlements. OnBusinessObjectChanged snapshots the record's active flag, and
 * PendingStatus compares the current flag with that snapshot to report any activation change still
 * waiting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Users
{
    public class UIUser : UIEntity<IUser>, IUIUser
    {
        /// <summary>
        ///     Store the non dirty value.
        /// </summary>
        private bool? orginalStatus;

        private readonly ICollection<IEntitlement> _entitlementIdCollection = new List<IEntitlement>();

        public UIUser(IUser user) : base(user)
        {
        }

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();

            // Each newly attached record resets the baseline, so toggles made on an earlier record
            // are not reported as pending.
            orginalStatus = BusinessObject.IsActive;
        }

        #region Properties

        [BusinessEntityPropertyMapping("UserName")]
        public string UserName => BusinessObject.UserName;

        public System.DateTime? UserSince => BusinessObject.UserSince;

        /// <summary>
        /// The inverse of the record's IsActive, mapped to the same record field as IsActive below,
        /// so setting either one changes both.
        /// </summary>
        [BusinessEntityPropertyMapping("IsActive")]
        public bool IsInActive
        {
            get { return !BusinessObject.IsActive; }
            set
            {
                BusinessObject.IsActive = !value;
            }
        }

        [BusinessEntityPropertyMapping("IsActive")]
        public bool IsActive
        {
            get => BusinessObject.IsActive;
            set { BusinessObject.IsActive = value; }
        }

        public IPrincipal Principal => BusinessObject.Principal;

        public bool IsReadOnly => BusinessObject.IsReadOnly;

        public UserStatusUpdateState PendingStatus
        {
            // For example, a snapshot of true with the record now false gives MakeInactive, and
            // switching the record back to true returns Unchanged.
            get
            {
                // Check if the status was change since original ( Check if it is a new user or not )
                if (orginalStatus.HasValue && orginalStatus.Value != BusinessObject.IsActive)
                    return BusinessObject.IsActive
                               ? UserStatusUpdateState.MakeActive
                               : UserStatusUpdateState.MakeInactive;

                return UserStatusUpdateState.Unchanged;
            }
        }

        #endregion

        #region Security

        public bool IsInRole(int role)
        {
            return BusinessObject.IsInRole(role);
        }

        public bool IsInRole(SystemRoleId role)
        {
            return BusinessObject.IsInRole(role);
        }

        public bool HasAnyEntitlement(params SystemEntitlementId[] entitlements)
        {
            // Both Readonly and Writable count as having an entitlement. An empty argument list
            // gives false, and a null array makes Any throw.
            return entitlements.Any(entitlement => HasEntitlement(entitlement) != UI.API.Enums.HasEntitlement.NoEntitlement);
        }

        public HasEntitlement HasEntitlement(SystemEntitlementId systemEntitlementId)
        {
            // Matches on SystemEntitlement only; if the collection holds duplicates, the first one
            // decides between Readonly and Writable.
            var result = _entitlementIdCollection.FirstOrDefault(x => x.SystemEntitlement == systemEntitlementId);
            
            if (result != null)
                return result.IsReadOnly ? UI.API.Enums.HasEntitlement.Readonly : UI.API.Enums.HasEntitlement.Writable;

            return UI.API.Enums.HasEntitlement.NoEntitlement;
        }

        /// <summary>
        /// Returns the live collection rather than a copy, so whatever is added through it is
        /// exactly what HasEntitlement searches.
        /// </summary>
        public ICollection<IEntitlement> Entitlements => _entitlementIdCollection;

        #endregion
        
    }
}
