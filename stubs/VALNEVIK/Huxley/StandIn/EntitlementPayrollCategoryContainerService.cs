// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The entitlement payroll category screen's container.
    /// </summary>
    public class EntitlementPayrollCategoryContainerService : PayrollCategoryContainerService<IEntitlementPayrollCategoryContainer, IEntitlementPayrollCategory>, IEntitlementPayrollCategoryContainerService
    {
        public EntitlementPayrollCategoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType SetOf(IEntitlementPayrollCategory category) => SetType.EntitlementPayrollCategory;

        protected override IEntitlementPayrollCategory CategoryOf(IEntitlementPayrollCategoryContainer container) => container.EntitlementPayrollCategory;

        protected override IEntitlementPayrollCategoryContainer NewContainer(IEntitlementPayrollCategory category) => new EntitlementPayrollCategoryContainer { EntitlementPayrollCategory = category };
    }
}
