/*
 * Shows an expense line as a read-only row in expenses group 30 with logical order 6, one below
 * the editable expense line's 7. The amount is displayed with its sign flipped, the job column is
 * blank and no column accepts focus. The description is read once from the reference payroll
 * categories by the expense category id and then cached.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    using API.Base;
    using Huxley.API.Entities.PayrollAU;
    using Huxley.API.Entities.PayrollAU.AType;
    using Huxley.API.Projections;
    using Huxley.API.Services.Entities;
    using Base;
    using Framework.Attributes;
    using Resources;

    public class UIEmployeePaymentTemplateExpenseLineGenerated : UIEmployeePaymentTemplateFinancialLine, IUIObject<IEmployeePaymentTemplateExpenseLine>
    {
        #region Fields

        private string _description;

        #endregion

        public UIEmployeePaymentTemplateExpenseLineGenerated(IEmployeePaymentTemplateExpenseLine detailsLine)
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
                return 6;
            }
        }

        public override string Description
        {
            get
            {
                if (_description == null)
                {
                    // Indexes the collection by the category id directly, where the editable
                    // expense line searches its values for a matching Id.
                    _description = ReferenceDataContainer.PayrollCategories[BusinessObject.ExpensePayrollCategoryId].Description;
                }
                return _description;
            }
        }

        #endregion

        #region UIProperties

        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount
        {
            // The sign is reversed for display: a business amount of 120.00 shows as -120.00, and
            // a negative amount shows as positive.
            get { return -BusinessObject.Amount.Value; }
        }

        public override string Job
        {
            // Blanks the job allocation text that the financial line would otherwise show.
            get { return null; }
        }

        #endregion

        #region Public Methods

        public void InjectBusinessObject(IEmployeePaymentTemplateExpenseLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public override bool CanFocus(string gridColumnFieldName)
        {
            // No column takes focus, whatever field name is passed.
            return false;
        }

        #endregion
    }
}
