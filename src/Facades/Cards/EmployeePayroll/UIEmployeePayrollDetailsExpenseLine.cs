/*
 * Adapts an expense business line for the payroll details UI, mapping JobId and the category id
 * directly onto the wrapped IEmployeePayrollDetailsExpenseLine. Expense lines share the localized
 * expenses group and GroupOrder 30 with both superannuation expense lines, and sort at
 * LogicalOrder 6, just ahead of them at 7. The UIExpensePayrollCategory is built from the id on
 * first read and rebuilt after any id assignment.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsExpenseLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsExpenseLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsExpenseLine(IEmployeePayrollDetailsExpenseLine employeePayrollDetailsExpenseLine) : base(employeePayrollDetailsExpenseLine) { }

        public new IEmployeePayrollDetailsExpenseLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsExpenseLine; }
        }

        public override string GroupLabel { get { return Languages.StandardPay_Group_Expenses; } }

        public override int GroupOrder { get { return 30; } }

        public override int LogicalOrder { get { return 6; } }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        /// <summary>
        /// Every assignment clears the cached category, even one that repeats the current id, so
        /// the next PayrollCategory read rebuilds it.
        /// </summary>
        [BusinessEntityPropertyMapping("ExpensePayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.ExpensePayrollCategoryId; }
            set { BusinessObject.ExpensePayrollCategoryId = value; _payrollCategory = null; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Cached after the first build; setting the category id clears the cache.
                if (_payrollCategory == null)
                {
                    _payrollCategory = BuildUIObject<IIntExpensePayrollCategoryService, IExpensePayrollCategory, UIExpensePayrollCategory>(PayrollCategoryId);
                }
                return _payrollCategory;
            }
        }

        /// <summary>
        /// Hides rather than overrides the base method, so this typed overload is chosen only when
        /// the caller holds a UIEmployeePayrollDetailsExpenseLine reference.
        /// </summary>
        public new void InjectBusinessObject(IEmployeePayrollDetailsExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
