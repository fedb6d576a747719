/*
 * Presents a generated expense line of a payment event in the expenses group, with group order 30
 * and logical order 6. Its payroll category is resolved lazily from the line's expense category
 * id, its amount is shown with the sign reversed, and it has no job.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
	public class UIEmployeePaymentEventExpenseLineGenerated : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventExpenseLine>
	{
		private UIPayrollCategory _payrollCategory;

		public UIEmployeePaymentEventExpenseLineGenerated(IEmployeePaymentEventExpenseLine detailsLine)
			: base(detailsLine)
		{
		}

		public new IEmployeePaymentEventExpenseLine BusinessObject
		{
			get { return base.BusinessObject as IEmployeePaymentEventExpenseLine; }
		}

		public new void InjectBusinessObject(IEmployeePaymentEventExpenseLine businessObject)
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
			get { return 6; }
		}

		public override UIPayrollCategory PayrollCategory
		{
			// Built from ExpensePayrollCategoryId on the first read and then cached. Changing the
			// id directly on the business object is not seen here until the setter replaces the
			// cache.
			get { return _payrollCategory ?? (_payrollCategory = BuildUIObject<IIntExpensePayrollCategoryService, IExpensePayrollCategory, UIExpensePayrollCategory>(BusinessObject.ExpensePayrollCategoryId));}
			set
			{
				// Assigning null clears the cache but keeps the stored id, so the next read
				// rebuilds the category from that same id.
				_payrollCategory = value;

				if (value != null)
				{
					BusinessObject.ExpensePayrollCategoryId = value.Id;
				}
			}
		}

		[MultiCurrencyAmountMapping("AmountMutable")]
		public override decimal Amount
		{
			// Shows the stored amount with its sign reversed; a stored 250 appears as -250.
			get { return -BusinessObject.Amount.Value; }
		}

		public override string Job
		{
			get { return null; }
		}
	}
}
