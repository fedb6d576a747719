/*
 * Exposes an expense line, with its payroll category and expense account, as a UI financial line.
 * Both objects are built lazily from their ids and cached. Account number and name come from the
 * expense account, not the inherited Account. Amount reads the stored amount's value with no sign
 * change. Expense lines take the expenses group label, group order 30 and logical order 7.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Model.Facades.TaxTables;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventExpenseLine : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventExpenseLine>
    {
        #region Fields

        /// <summary>
        /// Cache for PayrollCategory; writing ExpensePayrollCategoryId does not clear it.
        /// </summary>
        private UIPayrollCategory _payrollCategory;

        /// <summary>
        /// Cache for ExpenseAccount; writing ExpenseAccountId does not clear it.
        /// </summary>
        private UIAccount _expenseAccount;

        #endregion

        #region Constructors

        public UIEmployeePaymentEventExpenseLine(IEmployeePaymentEventExpenseLine detailsLine) : base(detailsLine)
        {
        }

        #endregion

        #region Non-Mapped Properties

        public new IEmployeePaymentEventExpenseLine BusinessObject { get { return base.BusinessObject as IEmployeePaymentEventExpenseLine; } }

        /// <summary>
        /// Forwards to the base typed overload, which this method hides.
        /// </summary>
        public new void InjectBusinessObject(IEmployeePaymentEventExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        public override string GroupLabel { get { return Resources.Languages.StandardPay_Group_Expenses; } }
        public override int GroupOrder { get { return 30; } }
        public override int LogicalOrder { get { return 7; } }
        #endregion

        #region Standard Payment Fields

        public int ExpensePayrollCategoryId { get { return BusinessObject.ExpensePayrollCategoryId; } set { BusinessObject.ExpensePayrollCategoryId = value; } }
        /// <summary>
        /// Built through the expense category service from ExpensePayrollCategoryId; assigning null
        /// clears the cache but keeps the stored id.
        /// </summary>
        public override UIPayrollCategory PayrollCategory { get { return _payrollCategory ?? (_payrollCategory = BuildUIObject<IIntExpensePayrollCategoryService, IExpensePayrollCategory, UIExpensePayrollCategory>(BusinessObject.ExpensePayrollCategoryId)); } set { _payrollCategory = value; if (value != null) BusinessObject.ExpensePayrollCategoryId = value.Id; } }
        public int ExpenseAccountId { get { return BusinessObject.ExpenseAccountId; } set { BusinessObject.ExpenseAccountId = value; } }
        /// <summary>
        /// Private, but mapped to ExpenseAccountId, so its binding follows that field; a null
        /// assignment clears only the cache.
        /// </summary>
        [BusinessEntityPropertyMapping("ExpenseAccountId")]
        private UIAccount ExpenseAccount { get { return _expenseAccount ?? (_expenseAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.ExpenseAccountId)); } set { _expenseAccount = value; if (value != null) BusinessObject.ExpenseAccountId = value.Id; } }
        /// <summary>
        /// Overrides the inherited Account-based text, so the shown number follows ExpenseAccountId
        /// rather than AccountId.
        /// </summary>
        public override string AccountNumber { get { return ExpenseAccount.DisplayAccountText; } }
        public override string AccountName { get { return ExpenseAccount.AccountName; } }
        /// <summary>
        /// Only the getter is overridden, so an assignment still goes through the inherited
        /// AmountMutable setter; a stored 75 reads as 75.
        /// </summary>
        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount { get { return BusinessObject.Amount.Value; } }
        #endregion

    }
}
