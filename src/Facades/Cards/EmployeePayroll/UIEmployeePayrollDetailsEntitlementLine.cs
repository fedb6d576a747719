/*
 * Adapts an entitlement business line for the payroll details UI, writing the category id through
 * to EntitlementPayrollCategoryId on the wrapped IEmployeePayrollDetailsEntitlementLine. It places
 * entitlements in their own localized group with GroupOrder 20, ahead of the expense groups at 30,
 * and keeps a lazily built UIEntitlementPayrollCategory that is discarded on every id assignment.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    /// <summary>
    /// Unlike the deduction, expense and superannuation lines in these files, no JobId override
    /// appears here, so job handling comes from the base class.
    /// </summary>
    public class UIEmployeePayrollDetailsEntitlementLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsEntitlementLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsEntitlementLine(IEmployeePayrollDetailsEntitlementLine employeePayrollDetailsEntitlementLine) : base(employeePayrollDetailsEntitlementLine) { }

        public new IEmployeePayrollDetailsEntitlementLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsEntitlementLine; }
        }

        public override string GroupLabel { get { return Languages.StandardPay_Group_Entitlements; } }

        public override int GroupOrder { get { return 20; } }

        public override int LogicalOrder { get { return 5; } }

        [BusinessEntityPropertyMapping("EntitlementPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.EntitlementPayrollCategoryId; }
            set { BusinessObject.EntitlementPayrollCategoryId = value; _payrollCategory = null; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Built once from the category id and cached; setting the id clears the cache.
                if (_payrollCategory == null)
                {
                    // The service and entity type arguments select the entitlement category kind;
                    // the result is typed as UIEntitlementPayrollCategory but held in the base
                    // UIPayrollCategory field.
                    _payrollCategory = BuildUIObject<IIntEntitlementPayrollCategoryService, IEntitlementPayrollCategory, UIEntitlementPayrollCategory>(PayrollCategoryId);
                }
                return _payrollCategory;
            }
        }

        public new void InjectBusinessObject(IEmployeePayrollDetailsEntitlementLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
