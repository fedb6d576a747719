/*
 * Wraps a superannuation payroll category summary business object and exposes its values as
 * read-only display properties, plus a check state for selection lists. Every getter reads the
 * business object when it is called, so values follow the object's current state. Text values are
 * localised for Context.ProductProfile, so the same category can show different wording under
 * different product profiles. CheckState, Checked, ReadOnly and LinkedPayrollDetailsLine are state
 * that callers set on the wrapper; nothing here reads LinkedPayrollDetailsLine.
 */
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UISuperannuationPayrollCategorySummary : UIObject<ISuperannuationPayrollCategorySummary>, IUICheckable, IUIIdentifiable
    {
        public UISuperannuationPayrollCategorySummary(ISuperannuationPayrollCategorySummary busObj) : base(busObj) { }

        public int Id
        {
            // Id, Description and StpCategory cast the business object to IPayrollCategorySummary,
            // so the object must also implement that interface or these getters throw
            // InvalidCastException.
            get { return ((IPayrollCategorySummary)BusinessObject).Id; }
        }

        public string Description
        {
            get { return ((IPayrollCategorySummary)BusinessObject).Description; }
        }

        public SuperannuationContributionBasis ContributionBasis
        {
            get { return BusinessObject.ContributionBasis; }
        }

        public SuperannuationCalculationBasis CalculationBasis
        {
            get { return BusinessObject.CalculationBasis; }
        }

        public string StpCategory 
        {
            // The STP category enum value is turned into text for the current product profile on
            // every read.
            get { return ((IPayrollCategorySummary)BusinessObject).StpCategory.GetLocalisedText(Context.ProductProfile); }
        }

        public string Type
        {
            // Maps each of the seven listed contribution bases to its own localised text. For
            // example, FlatAmount returns FlatAmount's text for the current product profile. Any
            // basis not listed falls through the switch and gives an empty string, not an
            // exception.
            get
            {
                var poType = string.Empty;
                switch (ContributionBasis)
                {
                    case SuperannuationContributionBasis.PercentageOfBasicEarnings:
                        poType = SuperannuationContributionBasis.PercentageOfBasicEarnings.GetLocalisedText(Context.ProductProfile);
                        break;
                    case SuperannuationContributionBasis.PercentageOfGrossEarnings:
                        poType = SuperannuationContributionBasis.PercentageOfGrossEarnings.GetLocalisedText(Context.ProductProfile);
                        break;
                    case SuperannuationContributionBasis.EarningsBeforeOrdinarTime:
                        poType = SuperannuationContributionBasis.EarningsBeforeOrdinarTime.GetLocalisedText(Context.ProductProfile);
                        break;
                    case SuperannuationContributionBasis.PercentageOfOrdinaryEarnings:
                        poType = SuperannuationContributionBasis.PercentageOfOrdinaryEarnings.GetLocalisedText(Context.ProductProfile);
                        break;
                    case SuperannuationContributionBasis.ReasonableBenefitsLimit:
                        poType = SuperannuationContributionBasis.ReasonableBenefitsLimit.GetLocalisedText(Context.ProductProfile);
                        break;
                    case SuperannuationContributionBasis.FlatAmount:
                        poType = SuperannuationContributionBasis.FlatAmount.GetLocalisedText(Context.ProductProfile);
                        break;
                    case SuperannuationContributionBasis.MaximumSuperannuationContributionsBase:
                        poType = SuperannuationContributionBasis.MaximumSuperannuationContributionsBase.GetLocalisedText(Context.ProductProfile);
                        break;
                }
                return poType;
            }
        }

        public bool CheckState { get; set; }

        public UIEmployeePayrollDetailsLineBase LinkedPayrollDetailsLine { get; set; }

        #region IUICheckable Members

        /// <summary>
        /// Checked stores nothing itself; it reads and writes CheckState, so both always hold the
        /// same value.
        /// </summary>
        public bool Checked
        {
            get
            {
                return CheckState;
            }
            set
            {
                CheckState = value;
            }
        }

        /// <summary>
        /// Stored here but not checked by any member of this class.
        /// </summary>
        public bool ReadOnly { get; set; }
        #endregion
    }
}
