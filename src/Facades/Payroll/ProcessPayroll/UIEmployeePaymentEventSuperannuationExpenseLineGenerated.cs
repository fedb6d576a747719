/*
 * Presents a superannuation expense line as a UI financial line whose Amount is the negated stored
 * amount. Its payroll category is built lazily from SuperannuationExpensePayrollCategoryId through
 * the superannuation expense category service and then cached. These lines share the expenses
 * group label, group order 30 and logical order 7 with expense lines. Job is always empty,
 * whatever allocations are stored.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Employees;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventSuperannuationExpenseLineGenerated : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventSuperannuationExpenseLine>
    {
        /// <summary>
        /// Cache for PayrollCategory; writing SuperannuationExpensePayrollCategoryId does not clear
        /// it.
        /// </summary>
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePaymentEventSuperannuationExpenseLineGenerated(IEmployeePaymentEventSuperannuationExpenseLine detailsLine) : base(detailsLine)
        {
        }

        public new IEmployeePaymentEventSuperannuationExpenseLine BusinessObject { get { return base.BusinessObject as IEmployeePaymentEventSuperannuationExpenseLine; } }

        public new void InjectBusinessObject(IEmployeePaymentEventSuperannuationExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        public override string GroupLabel { get { return Resources.Languages.StandardPay_Group_Expenses; } }
        public override int GroupOrder { get { return 30; } }
        public override int LogicalOrder { get { return 7; } }
        #region Standard Payment Fields
        public int SuperannuationExpensePayrollCategoryId { get { return BusinessObject.SuperannuationExpensePayrollCategoryId; } set { BusinessObject.SuperannuationExpensePayrollCategoryId = value; } }
        /// <summary>
        /// Assigning null clears only the cache, so the next read rebuilds from the id still
        /// stored.
        /// </summary>
        public override UIPayrollCategory PayrollCategory { get { return _payrollCategory ?? (_payrollCategory = BuildUIObject<IIntSuperannuationExpensePayrollCategoryService, ISuperannuationExpensePayrollCategory, UISuperannuationExpensePayrollCategory>(BusinessObject.SuperannuationExpensePayrollCategoryId)); } set { _payrollCategory = value; if (value != null) BusinessObject.SuperannuationExpensePayrollCategoryId = value.Id; } }
        /// <summary>
        /// Only exposes the id; AccountNumber and AccountName still come from the inherited
        /// Account, which follows AccountId.
        /// </summary>
        public int ExpenseAccountId { get { return BusinessObject.ExpenseAccountId; } set { BusinessObject.ExpenseAccountId = value; } }
        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount { get { return -BusinessObject.Amount.Value; } }
        /// <summary>
        /// Always null, even when JobAllocationList has entries.
        /// </summary>
        public override string Job { get { return null; } }

        #endregion



    }
}
