/*
 * Loads state payroll tax data into a container and registers UI validation rules derived from
 * that container's business rules. The empty container is a plain StatePayrollTaxContainer.
 */
using System;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class StatePayrollTaxContext : UIContextBusinessContainer<IStatePayrollTaxContainer, IStatePayrollTaxContainerService>
    {
        public StatePayrollTaxContext(IUICompanyFile companyFile)
            : base(companyFile)
        { }

        protected override IStatePayrollTaxContainer GetEmptyContainer()
        {
            return new StatePayrollTaxContainer();
        }

        public IStatePayrollTaxContainer GetStatePayrollTaxContainer()
        {
            Func<ICompositeObject<IStatePayrollTaxContainer>> f = delegate { return ContainerService.GetStatePayrollTaxContainer(); };
            InvokeContainerGet(f);

            IStatePayrollTaxContainer statePayrollTax = GetContainerObject();
            // The business rules carried on the loaded container are converted for
            // UIStatePayrollTax and set as that type's object rules. This reads from the
            // container, so it relies on the load having produced one.
            SetObjectRules(typeof(UIStatePayrollTax), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIStatePayrollTax), statePayrollTax.StatePayrollTaxRules));
            return statePayrollTax;
        }
    }
}
