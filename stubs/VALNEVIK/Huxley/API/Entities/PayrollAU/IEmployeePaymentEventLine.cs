// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// A salary line: the period's share of the annual salary.
    /// </summary>
    public interface IEmployeePaymentEventLine : IEmployeePaymentEventFinancialLine
    {
        int PayrollCategoryId { get; set; }
    }
}
