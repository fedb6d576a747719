/*
 * Wraps an hourly group payroll category for the UI. It narrows the base facade's business object
 * to the hourly group interface and exposes the group calculator key, and a typed
 * InjectBusinessObject hands a replacement object to the base class.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UIHourlyGroupPayrollCategory : UIPayrollCategoryBase, IUIEntity<IHourlyGroupPayrollCategory>
    {
        public UIHourlyGroupPayrollCategory(IHourlyGroupPayrollCategory payrollCategory) : base(payrollCategory)
        {}

        public new IHourlyGroupPayrollCategory BusinessObject
        {
            get
            {
                // The "as" cast returns null when the base holds an object of another type.
                return base.BusinessObject as IHourlyGroupPayrollCategory;
            }
        }

        public string GroupCalculatorKey
        {
            get
            {
                return BusinessObject.GroupCalculatorKey;
            }
        }

        public new void InjectBusinessObject(IHourlyGroupPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
