/*
 * Adapts a user-defined superannuation expense line for the payroll details UI, passing JobId,
 * Amount and the category id straight through to the wrapped business object. It maps the same
 * SuperannuationExpensePayrollCategoryId property and builds the same
 * UISuperannuationExpensePayrollCategory as the superannuation expense line, and shares its
 * expenses group, GroupOrder 30 and LogicalOrder 7. It differs in deriving from the plain
 * UIEmployeePayrollDetailsLineBase and in overriding Amount.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine(IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine employeePayrollDetailsLine) : base(employeePayrollDetailsLine) { }

        public new void InjectBusinessObject(IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine BusinessObject
        {
            // Yields null instead of throwing when the injected object is another line type.
            get { return base.BusinessObject as IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine; }
        }

        public override string GroupLabel { get { return Languages.StandardPay_Group_Expenses; } }

        public override int GroupOrder { get { return 30; } }

        public override int LogicalOrder { get { return 7; } }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        /// <summary>
        /// The mapping name matches the property the getter reads; assigning any id, even the
        /// current one, clears the cached category.
        /// </summary>
        [BusinessEntityPropertyMapping("SuperannuationExpensePayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.SuperannuationExpensePayrollCategoryId; }
            set { BusinessObject.SuperannuationExpensePayrollCategoryId = value; _payrollCategory = null; }
        }

        /// <summary>
        /// Amount is read and written directly on the business object, with no rounding or change
        /// check; unlike the hourly line, nothing here recalculates it.
        /// </summary>
        public override decimal Amount
        {
            get { return BusinessObject.Amount; }
            set { BusinessObject.Amount = value; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Cached after first build; setting PayrollCategoryId clears the cache.
                if (_payrollCategory == null)
                {
                    _payrollCategory = BuildUIObject<IIntSuperannuationExpensePayrollCategoryService, ISuperannuationExpensePayrollCategory, UISuperannuationExpensePayrollCategory>(PayrollCategoryId);
                }
                return _payrollCategory;
            }
        }
    }
}
