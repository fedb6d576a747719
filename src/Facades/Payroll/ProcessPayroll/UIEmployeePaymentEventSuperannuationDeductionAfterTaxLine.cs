/*
 * Presents an after-tax superannuation deduction line of a payment event at logical order 3. The
 * amount is sign-flipped between the UI and the base line, and the payroll category is resolved
 * lazily from the line's category id. A cached category object is kept in step with that id only
 * when it is assigned through PayrollCategory.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
	public class UIEmployeePaymentEventSuperannuationDeductionAfterTaxLine : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventSuperannuationDeductionAfterTaxLine>
	{
		private UIPayrollCategory _payrollCategory;

		public UIEmployeePaymentEventSuperannuationDeductionAfterTaxLine(IEmployeePaymentEventSuperannuationDeductionAfterTaxLine detailsLine)
			: base(detailsLine)
		{
		}

		public new IEmployeePaymentEventSuperannuationDeductionAfterTaxLine BusinessObject
		{
			get { return base.BusinessObject as IEmployeePaymentEventSuperannuationDeductionAfterTaxLine; }
		}

		public new void InjectBusinessObject(IEmployeePaymentEventSuperannuationDeductionAfterTaxLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public override int LogicalOrder
		{
			get { return 3; }
		}

		/// <summary>
		/// Writes the id straight to the business object without clearing _payrollCategory, so
		/// PayrollCategory can keep returning a previously built category.
		/// </summary>
		public int SuperannuationDeductionAfterTaxPayrollCategoryId
		{
			get { return BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId; }
			set { BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId = value; }
		}

		[MultiCurrencyAmountMapping("AmountMutable")]
		public override decimal Amount
		{
			// Both directions negate, so values round-trip. A base amount of -80 is shown as 80,
			// and entering 80 stores -80.
			get { return -base.Amount; }
			set { base.Amount = -value; }
		}

		public override UIPayrollCategory PayrollCategory
		{
			get
			{
				// The category is built only on the first read and reused afterward.
				if (_payrollCategory == null)
				{
					_payrollCategory =
						BuildUIObject<IIntSuperannuationDeductionAfterTaxPayrollCategoryService, ISuperannuationDeductionAfterTaxPayrollCategory,
							UISuperannuationDeductionAfterTaxPayrollCategory>(BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId);
				}

				return _payrollCategory;
			}
			set
			{
				// A null value clears the cache but leaves the id unchanged, so the next read
				// rebuilds the category from the old id.
				_payrollCategory = value;

				if (value != null)
				{
					BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId = value.Id;
				}
			}
		}
	}
}
