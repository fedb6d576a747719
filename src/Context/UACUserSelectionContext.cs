/*
 * Supports user role selection. It builds a sorted list of UI role rows from a role service and
 * reports whether the product runs under the NZ compliance region. The service comes from the
 * base's CreateService in the public constructors, or is passed in directly by the internal one.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.Exceptions;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Common.Utilities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums.ExternalDataService;
using VALNEVIK.Huxley.UI.API.Enums.UserSpecificTreeview;
using VALNEVIK.Huxley.UI.API.ExternalDataService;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Users.UAC;
using VALNEVIK.Huxley.UI.Model.Facades.Users.UAC.PrivilegeSetting;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.Utilities.ExceptionHelpers;
using VALNEVIK.Huxley.UI.API.Managers;
using VALNEVIK.Huxley.UI.Model.Facades.Users.UAC.PrivilegeSetting.Managers;
using HuxleyErrorReportHandler = VALNEVIK.Huxley.UI.Model.Facades.Users.UAC.HuxleyErrorReportHandler;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class UACUserSelectionContext : UIContext, IUACUserSelectionContext
    {
        /// <summary>
        /// Set once at construction. Every role query goes through it.
        /// </summary>
        private IRoleService _roleService;

        public UACUserSelectionContext(IUICompanyFile companyFile) : base(companyFile)
        {
            Initialize();
        }

        public UACUserSelectionContext(IUIApplication application)
            : base(application)
        {
            Initialize();
        }

        /// <summary>
        /// Takes the service as given and skips Initialize, so no service is created through the
        /// base.
        /// </summary>
        internal UACUserSelectionContext(IUICompanyFile companyFile, IRoleService roleService) :base(companyFile)
        {
            _roleService = roleService;
        }

        /// <summary>
        /// True only when the product profile's compliance region is NZ.
        /// </summary>
        public bool IsNzComplianceRegion
        {
            get
            {
                return ProductProfile.ComplianceRegion == ComplianceRegion.NZ;
            }
        }
        
        public ICollection<UIUACUserRole> GetUserRoleList()
        {
            // Every role from the service is ordered by name and mapped to a row that starts
            // unchecked, with its system flag and system role id copied.
            var userRoleList = _roleService.GetAllItems().OrderBy(a => a.Name)
                .Select((role) =>
                {
                    var userRole = new UIUACUserRole
                    {
                        Id = role.Id,
                        Role = role.Name,
                        Description = role.Description,
                        Checked = false,
                        IsSystemRole = role.IsSystem,
                        SystemRoleId = role.SystemRoleId
                    };
                    // Ties the row to its source role.
                    userRole.InjectBusinessObject(role);
                    return userRole;
                }).ToList();

            // Clears the dirty state on every row after building, so a list straight from the
            // service starts with no pending changes.
            userRoleList.ForEach(p => p.ResetIsDirty());

            return userRoleList;
        }

        /// <summary>
        /// Creates the role service through the base context's service factory.
        /// </summary>
        private void Initialize()
        {
            _roleService = CreateService<IRoleService>();
        }
    }
}
