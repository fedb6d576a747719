/*
 * Adapts a superannuation expense line as a display-only entry in the expenses group. It wraps the
 * same line type as the editable expense line but differs in three ways: its amount is read-only
 * and sign-reversed, its job is always null, and no column accepts focus. The description is
 * cached from payroll category reference data on first read.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateSuperannuationExpenseLineGenerated : UIEmployeePaymentTemplateFinancialLine, IUIEntity<IEmployeePaymentTemplateSuperannuationExpenseLine>
    {
        private string _description;

        /// <summary>
        /// Initializes a new instance of the UIEmployeePaymentTemplateSuperannuationExpenseLineGenerated class.
        /// </summary>
        public UIEmployeePaymentTemplateSuperannuationExpenseLineGenerated(IEmployeePaymentTemplateSuperannuationExpenseLine detailsLine)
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

        public override string GroupLabel
        {
            get { return VALNEVIK.Huxley.UI.Resources.Languages.StandardPay_Group_Expenses; }
        }

        public override int GroupOrder
        {
            get { return 30; }
        }

        public override int LogicalOrder
        {
            // Logical order 8 places it just ahead of the editable expense line's 9 within the
            // same expenses group, order 30.
            get { return 8; }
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
            // Cached after the first read; the category id must be a key in PayrollCategories.
            get { return _description ?? (_description = ReferenceDataContainer.PayrollCategories[BusinessObject.SuperannuationExpensePayrollCategoryId].Description); }
        }

        /// <summary>
        /// Gets the amount with its sign reversed
        /// </summary>
        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount
        {
            // Read-only and negated, unlike the editable expense line: a stored 120 is returned as
            // -120.
            get { return -((IEmployeePaymentTemplateFinancialLine) BusinessObject).Amount.Value; }
        }

        /// <summary>
        /// No job applies to this line
        /// </summary>
        public override string Job
        {
            get { return null; }
        }

        public override bool CanFocus(string gridColumnFieldName)
        {
            // Returns false for every column name, so no grid column takes focus on this line.
            return false;
        }
    }
}
