/*
 * Presents a before-tax superannuation deduction line of a payment event at logical order 3,
 * matching the after-tax line. The amount is negated in both directions between the UI and the
 * base line. The payroll category is built lazily from the line's category id and cached.
 * Assigning a category through PayrollCategory updates that id.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
	public class UIEmployeePaymentEventSuperannuationDeductionBeforeTaxLine : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine>
	{
		private UIPayrollCategory _payrollCategory;

		public UIEmployeePaymentEventSuperannuationDeductionBeforeTaxLine(IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine detailsLine)
			: base(detailsLine)
		{
		}

		public new IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine BusinessObject
		{
			get { return base.BusinessObject as IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine; }
		}

		public new void InjectBusinessObject(IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public override int LogicalOrder
		{
			get { return 3; }
		}

		/// <summary>
		/// Setting this id bypasses the cached _payrollCategory, so the two can disagree until
		/// PayrollCategory is assigned.
		/// </summary>
		public int SuperannuationDeductionBeforeTaxPayrollCategoryId
		{
			get { return BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId; }
			set { BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId = value; }
		}

		[MultiCurrencyAmountMapping("AmountMutable")]
		public override decimal Amount
		{
			// Negation is symmetric, so values survive a round trip. A base amount of -120
			// displays as 120, and entering 120 writes -120 back to the base.
			get { return -base.Amount; }
			set { base.Amount = -value; }
		}

		public override UIPayrollCategory PayrollCategory
		{
			get
			{
				// The category is built from the stored id only when no cached category exists.
				if (_payrollCategory == null)
				{
					_payrollCategory =
						BuildUIObject<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService, ISuperannuationDeductionBeforeTaxPayrollCategory,
							UISuperannuationDeductionBeforeTaxPayrollCategory>(BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId);
				}

				return _payrollCategory;
			}
			set
			{
				// Assigning null empties the cache without touching the id, so the following read
				// rebuilds from the existing id.
				_payrollCategory = value;

				if (value != null)
				{
					BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId = value.Id;
				}
			}
		}
	}
}
