/*
 * Presents a superannuation expense line of a payment event in the expenses group, with group
 * order 30 and logical order 8. Its payroll category and expense account are each built lazily
 * from ids on the business object and then cached. The account number and name shown for the line
 * come from that expense account. Unlike the generated expense line, the amount is shown with its
 * stored sign.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
	public class UIEmployeePaymentEventSuperannuationExpenseLine : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventSuperannuationExpenseLine>
	{
		private UIPayrollCategory _payrollCategory;
		private UIAccount _expenseAccount;

		public UIEmployeePaymentEventSuperannuationExpenseLine(IEmployeePaymentEventSuperannuationExpenseLine detailsLine)
			: base(detailsLine)
		{
		}

		public new IEmployeePaymentEventSuperannuationExpenseLine BusinessObject
		{
			get { return base.BusinessObject as IEmployeePaymentEventSuperannuationExpenseLine; }
		}

		public new void InjectBusinessObject(IEmployeePaymentEventSuperannuationExpenseLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public override string GroupLabel
		{
			get { return Languages.StandardPay_Group_Expenses; }
		}

		public override int GroupOrder
		{
			get { return 30; }
		}

		public override int LogicalOrder
		{
			get { return 8; }
		}

		/// <summary>
		/// Writes the id directly, so a cached _payrollCategory is not refreshed by this setter.
		/// </summary>
		public int SuperannuationExpensePayrollCategoryId
		{
			get { return BusinessObject.SuperannuationExpensePayrollCategoryId; }
			set { BusinessObject.SuperannuationExpensePayrollCategoryId = value; }
		}

		public override UIPayrollCategory PayrollCategory
		{
			// Built from SuperannuationExpensePayrollCategoryId on the first read, then reused
			// until the setter replaces it.
			get { return _payrollCategory ?? (_payrollCategory = BuildUIObject<IIntSuperannuationExpensePayrollCategoryService, ISuperannuationExpensePayrollCategory, UISuperannuationExpensePayrollCategory>(BusinessObject.SuperannuationExpensePayrollCategoryId));}
			set
			{
				_payrollCategory = value;

				// Null clears the cached category but keeps the id, so the next read rebuilds it
				// from the existing id.
				if (value != null)
				{
					BusinessObject.SuperannuationExpensePayrollCategoryId = value.Id;
				}
			}
		}

		/// <summary>
		/// Changing this id does not reset _expenseAccount, so AccountNumber and AccountName can
		/// keep showing the previously built account.
		/// </summary>
		public int ExpenseAccountId
		{
			get { return BusinessObject.ExpenseAccountId; }
			set { BusinessObject.ExpenseAccountId = value; }
		}

		[BusinessEntityPropertyMapping("ExpenseAccountId")]
		private UIAccount ExpenseAccount
		{
			// The account is built from ExpenseAccountId on the first read and cached afterward.
			get { return _expenseAccount ?? (_expenseAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.ExpenseAccountId)); }
			set
			{
				_expenseAccount = value;

				if (value != null)
				{
					BusinessObject.ExpenseAccountId = value.Id;
				}
			}
		}

		/// <summary>
		/// Reading this or AccountName is what first triggers the ExpenseAccount build.
		/// </summary>
		public override string AccountNumber
		{
			get { return ExpenseAccount.DisplayAccountText; }
		}

		public override string AccountName
		{
			get { return ExpenseAccount.AccountName; }
		}

		[MultiCurrencyAmountMapping("AmountMutable")]
		public override decimal Amount
		{
			// Returns the stored amount without negation, so a stored 90 displays as 90.
			get { return BusinessObject.Amount.Value; }
		}
	}
}
