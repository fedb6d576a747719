// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The deduction payroll category screen's container.
    /// </summary>
    public class DeductionPayrollCategoryContainerService : PayrollCategoryContainerService<IDeductionPayrollCategoryContainer, IDeductionPayrollCategory>, IDeductionPayrollCategoryContainerService
    {
        public DeductionPayrollCategoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType SetOf(IDeductionPayrollCategory category) => SetType.DeductionPayrollCategory;

        protected override IDeductionPayrollCategory CategoryOf(IDeductionPayrollCategoryContainer container) => container.DeductionPayrollCategory;

        protected override IDeductionPayrollCategoryContainer NewContainer(IDeductionPayrollCategory category) => new DeductionPayrollCategoryContainer { DeductionPayrollCategory = category };
    }
}
