/*
 * Adapts a superannuation expense line for the payroll details UI, passing JobId and
 * SuperannuationExpensePayrollCategoryId through to the wrapped business object. It builds on
 * UIEmployeePayrollDetailsSuperannuationLineBase and joins the localized expenses group at
 * GroupOrder 30, sorting at LogicalOrder 7, after plain expense lines at 6. The
 * UISuperannuationExpensePayrollCategory is built lazily from the id and dropped whenever the id
 * is assigned.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsSuperannuationExpenseLine : UIEmployeePayrollDetailsSuperannuationLineBase, IUIEntity<IEmployeePayrollDetailsSuperannuationExpenseLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsSuperannuationExpenseLine(IEmployeePayrollDetailsSuperannuationExpenseLine employeePayrollDetailsLine) : base(employeePayrollDetailsLine) { }

        public new void InjectBusinessObject(IEmployeePayrollDetailsSuperannuationExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IEmployeePayrollDetailsSuperannuationExpenseLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsSuperannuationExpenseLine; }
        }

        public override string GroupLabel { get { return Languages.StandardPay_Group_Expenses; } }

        public override int GroupOrder { get { return 30; } }

        /// <summary>
        /// Shares position 7 with the user-defined superannuation expense line, so the two kinds
        /// sort level with each other.
        /// </summary>
        public override int LogicalOrder { get { return 7; } }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        [BusinessEntityPropertyMapping("SuperannuationExpensePayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.SuperannuationExpensePayrollCategoryId; }
            set { BusinessObject.SuperannuationExpensePayrollCategoryId = value; _payrollCategory = null; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Built lazily on first read and kept until the category id is set again.
                if (_payrollCategory == null)
                {
                    // The user-defined superannuation expense line uses the same service, entity
                    // and UI type arguments, so both resolve the id against one category kind.
                    _payrollCategory = BuildUIObject<IIntSuperannuationExpensePayrollCategoryService, ISuperannuationExpensePayrollCategory, UISuperannuationExpensePayrollCategory>(PayrollCategoryId);
                }
                return _payrollCategory;
            }
        }
    }
}
