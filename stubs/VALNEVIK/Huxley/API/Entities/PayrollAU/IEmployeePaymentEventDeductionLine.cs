// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventDeductionLine : IEmployeePaymentEventFinancialLine
    {
        int DeductionPayrollCategoryId { get; set; }
    }
}
