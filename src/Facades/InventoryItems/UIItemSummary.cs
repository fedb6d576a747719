namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using System;
	using System.Threading;

	using Base;
	using Framework.ModelProperties;
	using Huxley.API.Configuration;
	using Entities;
	using Presentation.API.PresentationEntities;

	/// <summary>
	/// UI wrapper for the basic InventoryItem properties.
	/// </summary>
	public class UIItemSummary : UIObject<IItemSummary>
	{
		#region members

		private readonly Tuple<bool, String>[] _customLists = new Tuple<bool, String>[3];

		#endregion

		#region Constructor
		/// <summary>
		/// UIItemSummary constructor.
		/// </summary>
		/// <param name="item">The IItemSummary instance to project through this UI facade.</param>
		public UIItemSummary(IItemSummary item)
			: base(item)
		{
			_customLists[0] = new Tuple<bool, string>(false, null);
			_customLists[1] = new Tuple<bool, string>(false, null);
			_customLists[2] = new Tuple<bool, string>(false, null);
		}

		#endregion

		#region UI Properties

		/// <summary>
		/// The Id of the InventoryItem instance.
		/// </summary>
		public int Id { get { return BusinessObject.Id; } }

		/// <summary>
		/// The Item Number of the InventoryItem instance.
		/// </summary>
		public string ItemNumber { get { return BusinessObject.ItemNumber; } }

		/// <summary>
		/// The Name of the InventoryItem instance.
		/// </summary>
		public string Name { get { return BusinessObject.Name; } }

		/// <summary>
		/// The OnHand of the InventoryItem instance.
		/// </summary>
		// ReSharper disable once PossibleInvalidOperationException
		public double? OnHand { get { return IsInventoried ? BusinessObject.OnHand : (double?)null; } }

		/// <summary>
		/// The LastCost of the InventoryItem instance.
		/// </summary>
		// ReSharper disable once PossibleInvalidOperationException
		public decimal? LastCost { get { return (IsBought || IsInventoried) ? BusinessObject.LastCost : (decimal?)null; } }

		/// <summary>
		/// The SellPrice of the InventoryItem instance.
		/// </summary>
		// ReSharper disable once PossibleInvalidOperationException
		public decimal? SellPrice { get { return (IsSold) ? BusinessObject.SellPrice : (decimal?)null; } }

		/// <summary>
		/// Unlike SellPrice, this flag is passed through whether or not the item is sold.
		/// </summary>
		public bool IsSellPriceTaxInclusive { get { return BusinessObject.IsSellPriceTaxInclusive; } }

		/// <summary>
		/// Specifies whether or not this item is active in R12.3.
		/// </summary>
		public bool IsActive { get { return BusinessObject.IsActive; } }

		/// <summary>
		/// Specifies whether or not this item is inactive in R12.3
		/// </summary>
		[DependsOn("IsActive")]
		public bool IsInactive { get { return !IsActive; } }

		/// <summary>
		/// The Description of the InventoryItem instance.
		/// </summary>
		public string ItemDescription { get { return BusinessObject.ItemDescription; } }

		/// <summary>
		/// Flags whether or not this item is bought.
		/// </summary>
		private bool IsBought { get { return BusinessObject.IsBought; } }

		/// <summary>
		/// Flags whether or not this item is inventoried.
		/// </summary>
		private bool IsInventoried { get { return BusinessObject.IsInventoried; } }

		/// <summary>
		/// Flags whether or not this item is sold.
		/// </summary>
		private bool IsSold { get { return BusinessObject.IsSold; } }

		/// <summary>
		/// Primary Supplier name of the Item.
		/// </summary>
		public string PrimarySupplier { get { return BusinessObject.PrimarySupplier; } }

		/// <summary>
		/// Supplier's Item Number
		/// </summary>
		public string SupplierItemNumber { get { return BusinessObject.SupplierItemNumber; } }

		/// <summary>
		/// Restocking alert level.
		/// </summary>
		public double? RestockingAlertLevel { get { return BusinessObject.RestockingAlertLevel; } }

		/// <summary>
		/// Custom List 1 value.
		/// </summary>
		public string CustomList1 { get { return BusinessObject.CustomList1; } }

		/// <summary>
		/// Custom List 2 value.
		/// </summary>
		public string CustomList2 { get { return BusinessObject.CustomList2; } }

		/// <summary>
		/// Custom List 3 value.
		/// </summary>
		public string CustomList3 { get { return BusinessObject.CustomList3; } }

		/// <summary>
		/// Custom Field 1 value.
		/// </summary>
		public string CustomField1 { get { return BusinessObject.CustomField1; } }

		/// <summary>
		/// Custom Field 2 value.
		/// </summary>
		public string CustomField2 { get { return BusinessObject.CustomField2; } }

		/// <summary>
		/// Custom Field 3 value.
		/// </summary>
		public string CustomField3 { get { return BusinessObject.CustomField3; } }

		/// <summary>
		/// Calculated last cost of the Item based on the AvgCost and StandardCost
		/// </summary>
		public string LastCostText
		{
			get
			{
				// Cost is shown only for items that are bought or inventoried; otherwise the text
				// is empty rather than a zero.
				if (IsBought || IsInventoried)
				{
					var cultureInfo = Thread.CurrentThread.CurrentUICulture;
					// The culture's currency symbol is placed into a custom format that shows 2 to
					// 4 decimals. With "$", 1234.5 gives "$1,234.50" and 1.23456 gives "$1.2346".
					return String.Format("{0:'" + cultureInfo.NumberFormat.CurrencySymbol + "'#,##0.00##}", LastCost);
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Indicate whether the last cost is tax inclusive
		/// </summary>
		public bool IsLastCostTaxInclusive
		{
			get
			{
				// South Africa never marks last cost as tax inclusive. Elsewhere any cost other
				// than exactly 0.00 is marked.
				return (Context.ComplianceRegion != ComplianceRegion.SouthAfrica)
				       && (this.LastCost != 0.00M);
			}
		}

		/// <summary>
		/// Indicate whether the last cost should set with a * for tax inclusive
		/// </summary>
		public string IsLastCostTaxInclusiveText
		{
			get
			{
				// The asterisk is the on-screen tax-inclusive marker beside the cost.
				return (this.IsLastCostTaxInclusive) ? "*" : String.Empty;
			}
		}
		
		/// <summary>
		/// Calculated sell price of the Item based on the SellPrice and GrossProfit percentage
		/// </summary>
		public string SellPriceText
		{
			get
			{
				if (!IsSold)
				{
					// Non-sold items show no price text at all, not a zero price.
					return String.Empty;
				}

				var cultureInfo = Thread.CurrentThread.CurrentUICulture;
				// Uses the same currency format as LastCostText, so cost and price line up in the
				// same style.
				return String.Format("{0:'" + cultureInfo.NumberFormat.CurrencySymbol + "'#,##0.00##}", this.SellPrice);
			}
		}

		/// <summary>
		/// Indicates whether the sell price should set with a * for tax inclusive
		/// </summary>
		public string IsSellPriceTaxInclusiveText
		{
			get
			{
				// Follows the business object's flag directly, with no regional rule unlike the
				// cost marker.
				return (this.IsSellPriceTaxInclusive) ? "*" : String.Empty;
			} 
		}
		#endregion

		/// <summary>
		/// Override method used to return a uniquely identifiable object
		/// </summary>
		/// <returns>nullable integer</returns>
		public override int? GetIdentity()
		{
			// Identity is the item Id, used to match rows across list refreshes.
			return Id;
		}
	}
}
