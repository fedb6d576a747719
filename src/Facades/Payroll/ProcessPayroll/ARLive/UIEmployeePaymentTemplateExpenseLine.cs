/*
 * Wraps an expense line of a payment template for the grid, grouped under expenses with group
 * order 30 and logical order 7. The expense category id and expense account id read and write
 * straight through to the business object. The description comes from the reference payroll
 * category that matches the expense category. Account number and name come from a UI account built
 * lazily from the expense account id. The amount is read directly from the business object, and
 * focus is limited to the amount and job columns.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    using System.Collections.Generic;
    using System.Linq;
    using API.Base;
    using API.Entities;
    using Huxley.API.Entities.PayrollAU;
    using Huxley.API.Entities.PayrollAU.AType;
    using Huxley.API.Projections;
    using Huxley.API.Services.Entities;
    using Base;
    using Facades.Accounts;
    using Framework.Attributes;
    using Resources;
    using Huxley.Utilities.Reflection;

    public class UIEmployeePaymentTemplateExpenseLine : UIEmployeePaymentTemplateFinancialLine,
                                                            ICanFocus
                                                            
    {
        #region Fields

        private string _description;

        private readonly System.Lazy<IEnumerable<string>> _activeColumns = new System.Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        /// <summary>
        /// Cached UI account; null until ExpenseAccount is first read or assigned.
        /// </summary>
        private  UIAccount _expenseAccount;

        #endregion

        public UIEmployeePaymentTemplateExpenseLine(IEmployeePaymentTemplateExpenseLine detailsLine)
            : base(detailsLine)
        {
        }

        #region Properties

        public new IEmployeePaymentTemplateExpenseLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentTemplateExpenseLine;
            }
        }

        public override string GroupLabel
        {
            get
            {
                return Languages.StandardPay_Group_Expenses;
            }
        }

        public override int GroupOrder
        {
            get
            {
                return 30;
            }
        }

        public override int LogicalOrder
        {
            get
            {
                return 7;
            }
        }

        public int ExpensePayrollCategoryId
        {
            get { return BusinessObject.ExpensePayrollCategoryId; }
            set
            {
                BusinessObject.ExpensePayrollCategoryId = value;
            }
        }

        public override string Description
        {
            get
            {
                // Only a found description is cached; with no matching category the getter returns
                // null and searches again on each read.
                if (_description == null)
                {
                    var payrollCategory = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.ExpensePayrollCategoryId);
                    if (payrollCategory != null)
                    {
                        _description = payrollCategory.Description;
                    }
                }
                return _description;
            }
        }

        public int ExpenseAccountId
        {
            get
            {
                return BusinessObject.ExpenseAccountId;
            }
            set
            {
                BusinessObject.ExpenseAccountId = value;
            }
        }

        /// <summary>
        /// The mapping attribute ties this property to the entity's ExpenseAccountId; it hides the
        /// inherited ExpenseAccount with a private member that AccountNumber and AccountName use.
        /// </summary>
        [BusinessEntityPropertyMapping("ExpenseAccountId")]
        private new UIAccount ExpenseAccount
        {
            get
            {
                // Built on first read from the current ExpenseAccountId, then reused until the
                // setter replaces it.
                return _expenseAccount ??
                       (_expenseAccount =
                        BuildUIObject<IAccountService, Huxley.API.Entities.IAccount, UIAccount>(BusinessObject.ExpenseAccountId));
            }

            set
            {
                _expenseAccount = value;

                // Assigning null clears the cache, so the next read rebuilds the account from the
                // unchanged id; the id itself is left as it was.
                if (value != null)
                {
                    BusinessObject.ExpenseAccountId = value.Id;
                }
            }
        }

        public override string AccountNumber
        {
            get
            {
                // Account details come from the expense account rather than the inherited Account
                // that the financial line uses.
                return ExpenseAccount.DisplayAccountText;
            }
        }

        public override string AccountName
        {
            get
            {
                return ExpenseAccount.AccountName;
            }
        }

        #endregion

        #region UIProperties

        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount
        {
            // Only the getter is overridden; writes still go through the setter inherited from the
            // financial line, which also updates a single job allocation.
            get { return BusinessObject.Amount.Value; }
        }

        #endregion

        #region Public Methods

        public void InjectBusinessObject(IEmployeePaymentTemplateExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Same check as the base class, but against this class's own list of names.
        /// </summary>
        public override bool CanFocus(string gridColumnFieldName)
        {
            return _activeColumns.Value.Contains(gridColumnFieldName);

        }

        #endregion
        /// <summary>
        /// Yields two names, for the amount and job columns, from expressions that select them on
        /// the deduction line type.
        /// </summary>
        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine>(_ => _.Amount);
            yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine>(_ => _.Job);
        }
    }
}
