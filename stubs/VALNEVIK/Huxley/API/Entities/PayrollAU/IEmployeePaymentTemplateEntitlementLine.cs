// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentTemplateEntitlementLine : IEmployeePaymentTemplateHourlyLine, IEmployeePaymentEventEntitlementLine
    {
        new int EntitlementPayrollCategoryId { get; set; }
    }
}
