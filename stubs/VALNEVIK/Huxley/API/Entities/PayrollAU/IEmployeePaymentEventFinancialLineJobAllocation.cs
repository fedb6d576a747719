// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventFinancialLineJobAllocation
    {
        int JobId { get; set; }
        IMutableAmount Amount { get; set; }
    }
}
