// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventTaxLine : IEmployeePaymentEventFinancialLine
    {
        int TaxPayrollCategoryId { get; set; }
    }
}
