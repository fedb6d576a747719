// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// Hours paid on an hourly wages category; Rate is the employee's hourly rate times the
    /// category's multiplier (or its fixed rate).
    /// </summary>
    public interface IEmployeePaymentEventHourlyWagesLine : IEmployeePaymentEventFinancialAndHourlyLine
    {
        int HourlyWagesPayrollCategoryId { get; set; }
        string Notes { get; set; }
        int? EntitlementPayrollCategoryId { get; set; }
        decimal Rate { get; set; }
    }
}
