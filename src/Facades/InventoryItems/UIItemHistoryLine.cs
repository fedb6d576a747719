namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using System.Threading;
    using Base;
	using Resources;
    using VALNEVIK.Huxley.API.Entities;

	/// <summary>
	/// UI wrapper for Items' History
	/// </summary>
    public class UIItemHistoryLine : UIEntity<IItemHistoryLine>
    {
        /// <summary>
        /// Custom Constructor for UIItemHistoryLine
        /// </summary>
        /// <param name="itemHistoryLine"></param>
        public UIItemHistoryLine(IItemHistoryLine itemHistoryLine) : base(itemHistoryLine) { }

		/// <summary>
		/// Is Bought Item
		/// </summary>
	    public bool IsBoughtItem { get; set; }
	    
		/// <summary>
		/// Is Sold Item
		/// </summary>
	    public bool IsSoldItem { get; set; }
	    
		/// <summary>
		/// Is Dummy Itemhistoryline
		/// </summary>
	    public bool IsDummy { get; set; }

	    /// <summary>
	    /// Buy Units
	    /// </summary>
	    public double? BoughtUnits
	    {
		    // When the line is flagged as bought, a missing value reads as 0 so the grid shows a
		    // number. Otherwise a null passes through unchanged and the cell stays blank.
		    get
		    {
			    if (IsBoughtItem)
			    {
				    if (!BusinessObject.BoughtUnits.HasValue) return 0;
			    }

				return BusinessObject.BoughtUnits;
		    }
		    // Writes go straight to the business object. The IsBoughtItem zero-substitution
		    // applies only on read.
		    set { BusinessObject.BoughtUnits = value; }
	    }

	    /// <summary>
	    /// Sold Units
	    /// </summary>
	    public double? SoldUnits
	    {
		    // Same rule as BoughtUnits, keyed on IsSoldItem: a null reads as 0 only for sold
		    // lines.
		    get
		    {
			    if (IsSoldItem)
			    {
				    if (!BusinessObject.SoldUnits.HasValue) return 0;
			    }

				return BusinessObject.SoldUnits;
		    }
			set { BusinessObject.SoldUnits = value; }
	    }

	    /// <summary>
	    /// Buy Amount
	    /// </summary>
	    public decimal? PurchaseAmount
	    {
		    // For bought lines a null amount reads as 0.0; for other lines it stays null.
		    get
		    {
			    if (IsBoughtItem)
			    {
				    if (!BusinessObject.PurchaseAmount.HasValue) return 0.0M;
			    }

				return BusinessObject.PurchaseAmount;
		    }
			set { BusinessObject.PurchaseAmount = value; }
	    }

	    /// <summary>
	    /// Sale Amount
	    /// </summary>
	    public decimal? SoldAmount
	    {
		    // For sold lines a null amount reads as 0; for other lines it stays null.
		    get
		    {
			    if (IsSoldItem)
			    {
				    if (!BusinessObject.SoldAmount.HasValue) return 0;
			    }

				return BusinessObject.SoldAmount;
		    }
			set { BusinessObject.SoldAmount = value; }
	    }

	    /// <summary>
	    /// Cost of Sales
	    /// </summary>
	    public decimal? CostOfSales
	    {
		    // Cost of sales follows the sold flag, not the bought flag. A null reads as 0 only
		    // when IsSoldItem is set.
		    get
		    {
			    if (IsSoldItem)
			    {
				    if (!BusinessObject.CostOfSales.HasValue) return 0;
			    }

				return BusinessObject.CostOfSales;
		    }
			set { BusinessObject.CostOfSales = value; }
	    }

	    /// <summary>
	    /// History period
	    /// </summary>
	    public int HistoryPeriod
	    {
		    get { return BusinessObject.HistoryPeriod; }
			set { BusinessObject.HistoryPeriod = value; }
	    }

	    /// <summary>
	    /// History Year
	    /// </summary>
	    public int HistoryYear
	    {
		    get { return BusinessObject.HistoryYear; }
			set { BusinessObject.HistoryYear = value; }
	    }

		/// <summary>
		/// Item Id
		/// </summary>
        public int ItemId
        {
            get { return BusinessObject.ItemId; }
        }
        
		/// <summary>
		/// Period name e.g "July", "August"
		/// </summary>
		public string PeriodDescription
		{
			get
			{
				// Shifts the fiscal period number onto the calendar month index.
				int periodAdjust = Context.AccountingProperties.LastFiscalMonth;

				// get monthNames
				var cultureInfo = Thread.CurrentThread.CurrentUICulture;
				// Month names come from the current UI culture, so the text follows the user's
				// language.
				var monthNames = cultureInfo.DateTimeFormat.MonthNames;

				// when fiscal year start from January, periodAdjust will be 12, set it to 0, because the monthNames array start from 0
				if (periodAdjust == 12)
				{
					// A value of 12 would push every period a full year forward. Zero leaves
					// period 1 as January.
					periodAdjust = 0;
				}

				// Example with LastFiscalMonth 6: period 1 gives 7, so index 6, July. Period 7
				// gives 13, and 13 % 13 is 0, so January. Period 12 gives 18, and 18 % 13 is 5, so
				// June.
				if (HistoryPeriod < 13)
				{
					return
						HistoryPeriod + periodAdjust <= 12
							? monthNames[((HistoryPeriod + periodAdjust) % 13) - 1]
							: monthNames[(HistoryPeriod + periodAdjust) % 13];
				}
				else
				{
					// Period 13 and above has no calendar month, so it gets its own localised
					// label.
					return Languages.Period_Thirteen;
				}
			}
		}
    }
}
