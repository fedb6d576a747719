/*
 * Gives user selection a list of UI user roles and a flag for the Nz compliance region.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Users.UAC;
using System.Collections.Generic;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IUACUserSelectionContext : IUIContext
    {
        ICollection<UIUACUserRole> GetUserRoleList();
        bool IsNzComplianceRegion { get; }
    }
}
