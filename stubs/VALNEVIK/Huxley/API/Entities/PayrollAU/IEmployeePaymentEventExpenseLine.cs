// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventExpenseLine : IEmployeePaymentEventFinancialLine
    {
        int ExpensePayrollCategoryId { get; set; }
        int ExpenseAccountId { get; set; }
    }
}
