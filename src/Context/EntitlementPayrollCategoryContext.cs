/*
 * Ties the entitlement payroll category container to its service in a UI context, built either
 * from a company file or from an existing context.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context wrapper that is responsible for handling the business operations of <see cref="IEntitlementPayrollCategoryContainer"/>
    /// </summary>
    public class EntitlementPayrollCategoryContext
        : UIContextBusinessContainer<IEntitlementPayrollCategoryContainer, IEntitlementPayrollCategoryContainerService>
    {
        public EntitlementPayrollCategoryContext(IUICompanyFile companyFile) : base(companyFile) { }

        public EntitlementPayrollCategoryContext(IUIContext context) : base(context) { }

        protected override IEntitlementPayrollCategoryContainer GetEmptyContainer()
        {
            // A new container is made on each call and returned without loading data or injecting
            // any business rules.
            return new EntitlementPayrollCategoryContainer();
        }
    }
}
