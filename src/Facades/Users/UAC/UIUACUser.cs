/*
 * A plain data holder for a user row in access-control screens, with no change notification.
 * IsActive is a view over IsInActive: reading it negates the stored flag, and writing it stores
 * the negation, so the two always disagree. IsActiveText returns a fixed marker string for active
 * users and an empty string otherwise.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Users.UAC
{
    public class UIUACUser
    {
        #region Public Properties
        public bool IsNew { get; set; }

        public int Id { get; set; }

        public string UserName { get; set; }
 
        public string EmailAddress { get; set; }

        public bool IsOnlineAdministrator { get; set; }

        public bool IsInActive { get; set; }

        public bool IsReadOnly { get; set; }

        public IList<int> RoleIds { get; set; }

        public string MydotIdentity { get; set; }

        public bool ShowMyValnevik { get; set; }

        public bool IsAdvisor { get; set; }
        
        public string IsActiveText => IsActive ? "ü" : string.Empty;

        public bool IsActive
        {
            get { return !IsInActive; }
            set { IsInActive = !value; }
        }

        #endregion
    }
}
