using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using Base;
	using API.Entities;

	/// <summary>
	/// UI wrapper for Item's pricing shortcuts
	/// </summary>
	public class UIItemPricingShortcut
	{
		/// <summary>
		/// Default Constructor for UIItemPricingShortcut
		/// </summary>
		public UIItemPricingShortcut()
		{
			// Defaults describe a calculated price from average cost using percent margin, rounded
			// to nearest. The apply step starts as Cancel, so nothing changes until the user picks
			// another choice.
			BasisForCalc = PricingBasisForCalc.AvgCost;
			PricingMethod = PricingMethod.Calculated;
			CalcMethod = PricingCalcMethod.PercentMargin;
			RoundingMethod = PricingRoundMethod.Nearest;
			ApplyMethod = PricingApplyMethod.Cancel;

			// All value inputs start null, meaning not entered, which is distinct from an entered
			// zero.
			PriceMultipleValue = null;
			PriceEndInValue = null;
			PercentMarginValue = null;
			PercentMarkupValue = null;
			GrossProfitValue = null;
		}

		// Properties

		/// <summary>
		/// Basis for Pricing calculation
		/// </summary>
		public PricingBasisForCalc BasisForCalc { get; set; }

		/// <summary>
		/// Pricing method
		/// </summary>
		public PricingMethod PricingMethod { get; set; }

		/// <summary>
		/// Pricing calculation method
		/// </summary>
		public PricingCalcMethod CalcMethod { get; set; }

		/// <summary>
		/// Pricing round method
		/// </summary>
		public PricingRoundMethod RoundingMethod { get; set; }

		/// <summary>
		/// Pricing apply method
		/// </summary>
		public PricingApplyMethod ApplyMethod { get; set; }

		/// <summary>
		/// Value to specify after round to nearest multiple ($20, order would be $40), nullable decimal.
		/// </summary>
		public decimal? PriceMultipleValue { get; set; }

		/// <summary>
		/// Value to specify after round to nearest multiple ($20, order would be $38, 9), nullable decimal.
		/// </summary>
		public decimal? PriceEndInValue { get; set; }

		/// <summary>
		/// Value to specify percent margin (10%), nullable decimal.
		/// </summary>
		public decimal? PercentMarginValue { get; set; }

		/// <summary>
		/// Value to specify percend markup (10%), nullable decimal.
		/// </summary>
		public decimal? PercentMarkupValue { get; set; }

		/// <summary>
		///  Value to specify Gross profit, nullable decimal.
		/// </summary>
		public decimal? GrossProfitValue { get; set; }
	}
}
