// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentTemplateFinancialLineJobAllocation : IEmployeePaymentEventFinancialLineJobAllocation
    {
    }
}
