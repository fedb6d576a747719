using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Users;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Questions asked of the signed-in user.
    /// </summary>
    public static class UIUserExtensions
    {
        /// <summary>
        /// True when the user holds the entitlement, read-only or writable.
        /// </summary>
        public static bool HasEntitlement(this IUIUser user, SystemEntitlementId systemEntitlementId)
        {
            return user is UIUser uiUser && uiUser.HasAnyEntitlement(systemEntitlementId);
        }
    }
}
