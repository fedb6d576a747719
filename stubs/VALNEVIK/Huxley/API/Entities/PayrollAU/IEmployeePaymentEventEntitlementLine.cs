// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventEntitlementLine : IEmployeePaymentEventHourlyLine
    {
        int EntitlementPayrollCategoryId { get; set; }
    }
}
