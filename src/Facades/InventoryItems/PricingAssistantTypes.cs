namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
    /// <summary>
    /// Used to specify the kind of item to display on the pricing assistant screen
    /// </summary>
    public enum ItemDisplayType { General, Purchased, Selling, Inventoried }

    /// <summary>
    /// Indicates the method that was use to calculate the new item price
    /// </summary>
    public enum PricingCalcMethod { PercentMargin, PercentMarkup, GrossProfit }

    /// <summary>
    /// Indicates the direction that a value was allowed to round to
    /// </summary>
    public enum PricingRoundMethod { Down, Nearest, Up }

    /// <summary>
    /// Indicates the method that was used to calculate the final rounded price
    /// </summary>
    public enum PricingMethod { Calculated, MultipleOf, EndIn }

    /// <summary>
    /// Indicates if all items shown should be automatically rounded or only those that were manually selected
    /// </summary>
    public enum PricingApplyMethod { Cancel, ApplyAll, ApplySelected }

    /// <summary>
    /// Indicates which base cost should be used when calculating the new item price
    /// </summary>
    public enum PricingBasisForCalc { AvgCost, LastCost }
}
