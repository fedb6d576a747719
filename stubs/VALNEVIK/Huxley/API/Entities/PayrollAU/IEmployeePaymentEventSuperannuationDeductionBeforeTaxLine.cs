// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine : IEmployeePaymentEventFinancialLine
    {
        int SuperannuationDeductionBeforeTaxPayrollCategoryId { get; set; }
    }
}
