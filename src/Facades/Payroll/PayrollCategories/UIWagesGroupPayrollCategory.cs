/*
 * Wraps a wages group payroll category for the UI. It narrows the base facade's business object to
 * the wages group interface and exposes the group calculator key, and a typed InjectBusinessObject
 * hands a replacement object to the base class.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
   public class UIWagesGroupPayrollCategory : UIPayrollCategoryBase, IUIEntity<IWagesGroupPayrollCategory>
    {
        public UIWagesGroupPayrollCategory(IWagesGroupPayrollCategory payrollCategory) : base(payrollCategory)
        {}

        public new IWagesGroupPayrollCategory BusinessObject
        {
            get
            {
                // The "as" cast returns null when the base holds an object of another type.
                return base.BusinessObject as IWagesGroupPayrollCategory;
            }
        }

        public string GroupCalculatorKey
        {
            get
            {
                return BusinessObject.GroupCalculatorKey;
            }
        }

        public new void InjectBusinessObject(IWagesGroupPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
