// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventSuperannuationDeductionAfterTaxLine : IEmployeePaymentEventFinancialLine
    {
        int SuperannuationDeductionAfterTaxPayrollCategoryId { get; set; }
    }
}
