/*
 * Adapts a superannuation expense line of an employee payment template for grid display and entry,
 * placed in the expenses group. Unlike the deduction lines, its amount is read and written
 * unchanged on the wrapped line. The expense account is built through the account service from
 * ExpenseAccountId on first use and cached. Account number and name are both read through that
 * cached account. The description is cached from payroll category reference data. Only the Amount
 * and Job columns accept focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateSuperannuationExpenseLine : UIEmployeePaymentTemplateFinancialLine, IUIEntity<IEmployeePaymentTemplateSuperannuationExpenseLine>
    {
        private string _description;
        private UIAccount _expenseAccount;
        private readonly Lazy<IEnumerable<string>> _activeColumns = new Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        /// <summary>
        /// Initializes a new instance of the UIEmployeePaymentTemplateSuperannuationExpenseLine class.
        /// </summary>
        public UIEmployeePaymentTemplateSuperannuationExpenseLine(IEmployeePaymentTemplateSuperannuationExpenseLine detailsLine)
            : base(detailsLine)
        {
        }

        public new IEmployeePaymentTemplateSuperannuationExpenseLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePaymentTemplateSuperannuationExpenseLine; }
        }

        public new void InjectBusinessObject(IEmployeePaymentTemplateSuperannuationExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// The expenses group uses group order 30, and within it this line has logical order 9.
        /// </summary>
        public override string GroupLabel
        {
            get { return Resources.Languages.StandardPay_Group_Expenses; }
        }

        public override int GroupOrder
        {
            get { return 30; }
        }

        public override int LogicalOrder
        {
            get { return 9; }
        }

        public int SuperannuationExpensePayrollCategoryId
        {
            get
            {
                return BusinessObject.SuperannuationExpensePayrollCategoryId;
            }
            set
            {
                BusinessObject.SuperannuationExpensePayrollCategoryId = value;
            }
        }

        /// <summary>
        /// Display description (from company file) for the payroll category
        /// </summary>
        public override string Description
        {
            get { return _description ?? (_description = ReferenceDataContainer.PayrollCategories[BusinessObject.SuperannuationExpensePayrollCategoryId].Description); }
        }

        /// <summary>
        /// Gets or sets the amount of the line
        /// </summary>
        public decimal Amount
        {
            // No sign reversal here, and the property neither overrides nor uses the base amount.
            // It goes through the financial-line interface straight to the wrapped line's Amount
            // value, so a stored 120 reads as 120.
            get { return ((IEmployeePaymentTemplateFinancialLine) BusinessObject).Amount.Value; }
            set { ((IEmployeePaymentTemplateFinancialLine)BusinessObject).Amount.Value = value; }
        }

        /// <summary>
        /// Get the presentation layer expense account
        /// </summary>
        [BusinessEntityPropertyMapping(nameof(IEmployeePaymentTemplateSuperannuationExpenseLine.ExpenseAccountId))]
        private UIAccount ExpenseAccount
        {
            get
            {
                // Built from ExpenseAccountId on first read and then cached. If the id is changed
                // on the business object by some other route, the cached account is not rebuilt.
                return _expenseAccount ?? (_expenseAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.ExpenseAccountId));
            }
            set
            {
                _expenseAccount = value;
                // Assigning null clears the cache but leaves ExpenseAccountId untouched, so the
                // next read rebuilds the same account from the existing id.
                if (value != null)
                {
                    BusinessObject.ExpenseAccountId = value.Id;
                }
            }
        }

        /// <summary>
        /// Account number of line
        /// </summary>
        public override string AccountNumber
        {
            // Reading either account text triggers the account build if it has not happened yet.
            get { return ExpenseAccount.DisplayAccountText; }
        }

        /// <summary>
        /// Account name of line
        /// </summary>
        public override string AccountName
        {
            get { return ExpenseAccount.AccountName; }
        }

        public override bool CanFocus(string gridColumnFieldName)
        {
            // Focus is allowed only for the Amount and Job names, which are taken from
            // UIEmployeePaymentTemplateDeductionLine, with case-sensitive matching.
            return _activeColumns.Value.Contains(gridColumnFieldName);
        }

        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            yield return Huxley.Utilities.Reflection.ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Amount);
            yield return Huxley.Utilities.Reflection.ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Job);
        }

    }
}
