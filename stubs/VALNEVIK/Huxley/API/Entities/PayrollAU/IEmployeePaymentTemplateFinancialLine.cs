// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentTemplateFinancialLine : IEmployeePaymentTemplateLineBase, IEmployeePaymentEventFinancialLine
    {
        new System.Collections.Generic.IList<IEmployeePaymentTemplateFinancialLineJobAllocation> JobAllocationList { get; }
    }
}
