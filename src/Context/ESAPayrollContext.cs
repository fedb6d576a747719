/*
 * Binds the ESA payroll container and its service to a UI context that can be built from a company
 * file or from an existing context. Each empty container it produces has the business rules it
 * carries for company preferences and default accounts turned into UI rules and registered against
 * the matching facade types, so UI validation of those facades follows the container. Deleting an
 * employee card goes straight to the container service.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.PayrollAU;
using VALNEVIK.Huxley.Configuration;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Decorators;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Setup;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context which executes actions that require the use of an ESAPayrollContainer
    /// </summary>
    public class ESAPayrollContext : UIContextBusinessContainer<IESAPayrollContainer, IESAPayrollContainerService>
    {
        public ESAPayrollContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public ESAPayrollContext(IUIContext context)
            : base(context)
        {
        }

        protected override IESAPayrollContainer GetEmptyContainer()
        {
            var container = new ESAPayrollContainer();
            // Rules are injected before the container is returned, so UI validation is already set
            // up when a caller first uses the new container.
            InjectBussinessRules(container);
            return container;
        }

        private void InjectBussinessRules(IESAPayrollContainer container)
        {
            // The facade type is passed both to the conversion and to SetObjectRules, so each rule
            // set is keyed to the facade it was converted for.
            SetObjectRules(typeof(UICompanyPreferences), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UICompanyPreferences), container.CompanyPreferenceRules));
            SetObjectRules(typeof(UIDefaultAccountsFlat), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIDefaultAccountsFlat), container.DefaultAccountsRules));
        }

        public bool DeleteEmployeeCard(int cardId)
        {
            // The service's result is returned as is.
            return ContainerService.DeleteEmployeeCard(cardId);
        }
    }
}
