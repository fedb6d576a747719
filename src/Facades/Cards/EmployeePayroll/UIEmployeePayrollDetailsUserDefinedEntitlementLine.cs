/*
 * User-defined entitlement payroll line facade that places itself in the entitlements group, with
 * GroupOrder 20 and LogicalOrder 5 instead of the base default group order 10. It maps Hours and
 * the category id onto the wrapped entitlement line; Amount and JobId are not overridden, so they
 * live only on the base facade. The entitlement category facade is cached until the category id is
 * set.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsUserDefinedEntitlementLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsUserDefinedEntitlementLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsUserDefinedEntitlementLine(IEmployeePayrollDetailsUserDefinedEntitlementLine employeePayrollDetailsEntitlementLine) : base(employeePayrollDetailsEntitlementLine)
        {
        }

        public new IEmployeePayrollDetailsUserDefinedEntitlementLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsUserDefinedEntitlementLine; }
        }

        public override string GroupLabel
        {
            // Entitlement lines use their own group label, separate from the default pay group.
            get { return Languages.StandardPay_Group_Entitlements; }
        }

        public override int GroupOrder
        {
            get
            {
                return 20;                
            }
        }

        public override int LogicalOrder
        {
            get { return 5; }
        }

        public override decimal? Hours
        {
            get { return BusinessObject.Hours; }
            // Setting null throws InvalidOperationException at value.Value, so a number must
            // always be supplied.
            set { BusinessObject.Hours = value.Value; }
        }

        [BusinessEntityPropertyMapping("EntitlementPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.EntitlementPayrollCategoryId; }
            set { BusinessObject.EntitlementPayrollCategoryId = value; _payrollCategory = null; }
        }

        /// <summary>
        /// Cached on first read; setting PayrollCategoryId clears the cache.
        /// </summary>
        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Looked up through the entitlement category service and wrapped as a
                // UIEntitlementPayrollCategory facade.
                if (_payrollCategory == null)
                    _payrollCategory = BuildUIObject<IIntEntitlementPayrollCategoryService, IEntitlementPayrollCategory, UIEntitlementPayrollCategory>(PayrollCategoryId);

                return _payrollCategory;
            }            
        }

        /// <summary>
        /// Typed injection required by IUIEntity, delegating to the base.
        /// </summary>
        public void InjectBusinessObject(IEmployeePayrollDetailsUserDefinedEntitlementLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
