/*
 * Adapts a deduction business line for the payroll details UI, passing job and category reads and
 * writes straight through to the wrapped IEmployeePayrollDetailsDeductionLine. The category id is
 * stored on the business object, while the UIDeductionPayrollCategory built from it is held here
 * and dropped whenever the id is set, so the next PayrollCategory read rebuilds it.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsDeductionLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsDeductionLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsDeductionLine(IEmployeePayrollDetailsDeductionLine employeePayrollDetailsDeductionLine) : base(employeePayrollDetailsDeductionLine) { }

        public new void InjectBusinessObject(IEmployeePayrollDetailsDeductionLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IEmployeePayrollDetailsDeductionLine BusinessObject
        {
            // The as cast yields null, not an exception, when the injected object is another line
            // type.
            get { return base.BusinessObject as IEmployeePayrollDetailsDeductionLine; }
        }

        /// <summary>
        /// Sort position among the line types in these files: hourly 1, deduction 3, before-tax
        /// superannuation deduction 4, entitlement 5, expense 6, superannuation expense 7; group
        /// label and group order are not overridden, so deductions take the base class's group.
        /// </summary>
        public override int LogicalOrder { get { return 3; } }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        [BusinessEntityPropertyMapping("DeductionPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.DeductionPayrollCategoryId; }
            set { BusinessObject.DeductionPayrollCategoryId = value; _payrollCategory = null; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Built once and cached; the cache is cleared when the category id is set.
                if (_payrollCategory == null)
                {
                    _payrollCategory = BuildUIObject<IIntDeductionPayrollCategoryService, IDeductionPayrollCategory, UIDeductionPayrollCategory>(PayrollCategoryId);
                }
                return _payrollCategory;
            }
        }
    }
}
