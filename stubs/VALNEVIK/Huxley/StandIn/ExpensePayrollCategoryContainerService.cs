// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The expense payroll category screen's container.
    /// </summary>
    public class ExpensePayrollCategoryContainerService : PayrollCategoryContainerService<IExpensePayrollCategoryContainer, IExpensePayrollCategory>, IExpensePayrollCategoryContainerService
    {
        public ExpensePayrollCategoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType SetOf(IExpensePayrollCategory category) => SetType.ExpensePayrollCategory;

        protected override IExpensePayrollCategory CategoryOf(IExpensePayrollCategoryContainer container) => container.ExpensePayrollCategory;

        protected override IExpensePayrollCategoryContainer NewContainer(IExpensePayrollCategory category) => new ExpensePayrollCategoryContainer { ExpensePayrollCategory = category };
    }
}
