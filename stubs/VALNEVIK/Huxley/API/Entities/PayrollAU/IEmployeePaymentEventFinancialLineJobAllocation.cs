// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventFinancialLineJobAllocation
    {
        int JobId { get; set; }
        decimal Amount { get; set; }
    }
}
