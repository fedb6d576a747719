/*
 * Wraps a deduction category summary for list display. Id, description and type are passed
 * through, while the calculation basis and STP category are turned into localised text for the
 * context's product profile on every read. CheckState holds the row's selection, and Checked is a
 * second name for the same value. LinkedPayrollDetailsLine and ReadOnly are plain state set by
 * callers.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
    using VALNEVIK.Huxley.UI.Utilities;

    public class UIDeductionPayrollCategorySummary : UIObject<IDeductionPayrollCategorySummary>, IUICheckable, IUIIdentifiable
    {
        public UIDeductionPayrollCategorySummary(IDeductionPayrollCategorySummary busObj)
            : base(busObj)
        {
        }

        public int Id => this.BusinessObject.Id;

        public string Description => this.BusinessObject.Description;

        public DeductionCalculationBasis Type => this.BusinessObject.Type;

        public string DisplayType => this.MapEnumToString(this.BusinessObject.Type);

        /// <summary>
        /// Localised on each read using the current product profile, so the text is never cached.
        /// </summary>
        public string StpCategory => this.BusinessObject.StpCategory.GetLocalisedText(this.Context.ProductProfile);

        public bool CheckState { get; set; }

        public UIEmployeePayrollDetailsLineBase LinkedPayrollDetailsLine { get; set; }

        /// <summary>
        /// Each case localises its own member with the product profile. A basis value outside the
        /// three cases returns null, so DisplayType is null for it.
        /// </summary>
        private string MapEnumToString(DeductionCalculationBasis type)
        {
            string result = null;

            switch (type)
            {
                case DeductionCalculationBasis.Amount:
                    result = DeductionCalculationBasis.Amount.GetLocalisedText(this.Context.ProductProfile);
                    break;
                case DeductionCalculationBasis.OrdinaryTimeEarnings:
                    result = DeductionCalculationBasis.OrdinaryTimeEarnings.GetLocalisedText(this.Context.ProductProfile);
                    break;
                case DeductionCalculationBasis.WageCategory:
                    result = DeductionCalculationBasis.WageCategory.GetLocalisedText(this.Context.ProductProfile);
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
