/*
 * Intermediate facade that both the before-tax and after-tax deduction wrappers derive from. It
 * adds only a BusinessObject narrowed to the deduction interface and a matching injection
 * overload.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.UI.API.Base;

    public class UISuperannuationDeductionPayrollCategory : UISuperannuationPayrollCategory,
        IUIEntity<ISuperannuationDeductionPayrollCategory>
    {
        public UISuperannuationDeductionPayrollCategory(IPayrollCategory payrollCategory) : base(payrollCategory)
        {
        }

        public new ISuperannuationDeductionPayrollCategory BusinessObject
        {
            // Null if the wrapped object is not a deduction category.
            get { return base.BusinessObject as ISuperannuationDeductionPayrollCategory; }
        }

        public new void InjectBusinessObject(ISuperannuationDeductionPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
