/*
 * Presents a payment event's tax line as a financial line. It maps the payroll category onto the
 * tax category id and flips the sign of the amount so that tax shows as positive. The UI category
 * is built lazily from that id and stays cached until it is replaced through its setter.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
	public class UIEmployeePaymentEventTaxLine : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventTaxLine>
	{
		private UIPayrollCategory _payrollCategory;

		public UIEmployeePaymentEventTaxLine(IEmployeePaymentEventTaxLine detailsLine) : base(detailsLine) {}

		public new IEmployeePaymentEventTaxLine BusinessObject
		{
			get { return base.BusinessObject as IEmployeePaymentEventTaxLine; }
		}

		public override int LogicalOrder
		{
			// Constant 4 for every tax line, overriding the base line's order.
			get { return 4; }
		}

		[MultiCurrencyAmountMapping("AmountMutable")]
		public override decimal Amount
		{
			//stored as tax amount with negative whereas pays are with positive, have to convert. When setting convert to -ve value and when getting convert to +ve value
			get { return -base.Amount; }
			set { base.Amount = -value; }
		}

		[BusinessEntityPropertyMapping("TaxPayrollCategoryId")]
		public override int PayrollCategoryId
		{
			get { return BusinessObject.TaxPayrollCategoryId; }
			set { BusinessObject.TaxPayrollCategoryId = value; }
		}

		[BusinessEntityPropertyMapping("TaxPayrollCategoryId")]
		public override UIPayrollCategory PayrollCategory
		{
			get
			{
				// Built on first read only; a later change made just through PayrollCategoryId
				// does not refresh this cache.
				if (_payrollCategory == null)
				{
					_payrollCategory = BuildUIObject
						<IIntTaxPayrollCategoryService, ITaxPayrollCategory, UITaxesPayrollCategory>
						(BusinessObject.TaxPayrollCategoryId);
				}

				return _payrollCategory;
			}
			set
			{
				_payrollCategory = value;
				// Setting null clears the cache but keeps the stored id, so the next read builds
				// the category from that id again.
				if (value != null)
				{
					BusinessObject.TaxPayrollCategoryId = value.Id;
				}
			}
		}

		public void InjectBusinessObject(IEmployeePaymentEventTaxLine businessObject)
		{
			// Typed overload that forwards to the base injection.
			base.InjectBusinessObject(businessObject);
		}
	}
}
