/*
 * Wraps an expense category summary for list display. Id, description and calculation basis are
 * passed through, and the basis is also turned into localised text for the context's product
 * profile on every read. CheckState holds the row's selection, and Checked is a second name for
 * it. LinkedPayrollDetailsLine and ReadOnly are plain state set by callers.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
    using VALNEVIK.Huxley.UI.Utilities;
    public class UIExpensePayrollCategorySummary : UIObject<IExpensePayrollCategorySummary>, IUICheckable, IUIIdentifiable
    {
        public UIExpensePayrollCategorySummary(IExpensePayrollCategorySummary busObj) : base(busObj)
        {
        }

        public int Id => this.BusinessObject.Id;

        public string Description => this.BusinessObject.Description;

        public ExpenseCalculationBasis Type => this.BusinessObject.Type;

        public string CalculationBasisDisplay => this.MapEnumToString(this.BusinessObject.Type);

        public bool CheckState { get; set; }

        public UIEmployeePayrollDetailsLineBase LinkedPayrollDetailsLine { get; set; }

        /// <summary>
        /// Only the two listed basis values are localised; any other value gives null, so
        /// CalculationBasisDisplay is null for it.
        /// </summary>
        private string MapEnumToString(ExpenseCalculationBasis type)
        {
            string result = null;

            switch (type)
            {
                case ExpenseCalculationBasis.WagesItem:
                    result = ExpenseCalculationBasis.WagesItem.GetLocalisedText(this.Context.ProductProfile);
                    break;

                case ExpenseCalculationBasis.SpecifiedAmount:
                    result = ExpenseCalculationBasis.SpecifiedAmount.GetLocalisedText(this.Context.ProductProfile);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reads and writes CheckState, so setting either property changes both.
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.CheckState;
            }

            set
            {
                this.CheckState = value;
            }
        }

        public bool ReadOnly { get; set; }
    }
}
