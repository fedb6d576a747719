// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventSuperannuationExpenseLine : IEmployeePaymentEventFinancialLine
    {
        int SuperannuationExpensePayrollCategoryId { get; set; }
        int ExpenseAccountId { get; set; }
    }
}
