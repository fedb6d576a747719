using System;
namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using Base;
	using API.Base;
	using Presentation.API.PresentationEntities;

	/// <summary>
	/// UI wrapper for Set Items
	/// </summary>
	public class UISetItemPricesList : UIObject<ISetItemPriceSummary>, IUICheckable
	{
		/// <summary>
		/// Default Constructor for UISetItemPricesList
		/// </summary>
		/// <param name="pObj"></param>
		public UISetItemPricesList(ISetItemPriceSummary pObj) : base(pObj)
		{
			// Rows start unticked. The current price is a snapshot of the sell price taken at
			// construction.
			_selected = false;
			_currentPrice = pObj.SellPrice;
		}

		/// <summary>
		/// Edits go to this field, not the business object, so the original sell price stays
		/// available for comparison.
		/// </summary>
		private Decimal _currentPrice;
		private bool _selected;

		#region Public Methods

		/// <summary>
		/// Indicates if object is dirty
		/// </summary>
		public bool IsDirty { get { return _currentPrice != BusinessObject.SellPrice; } }

		/// <summary>
		/// Check if the Set Item is Selected
		/// </summary>
		public bool Selected { get { return _selected; } set { _selected = value; } }

		/// <summary>
		/// Set Item Id
		/// </summary>
		public int Id { get { return BusinessObject.Id; } }

		/// <summary>
		/// Set Item name
		/// </summary>
		public string Name { get { return BusinessObject.Name; } }

		/// <summary>
		/// Set Item ItemNumber
		/// </summary>
		public string ItemNumber { get { return BusinessObject.ItemNumber; } }

		/// <summary>
		/// Current price
		/// </summary>
		public decimal CurrentPrice
		{
			// Setting this back to the original sell price makes the row clean again, because
			// IsDirty compares values.
			get { return _currentPrice; }
			set { _currentPrice = value; }
		}

		/// <summary>
		/// Average cost, its a nullable decimal
		/// </summary>
		public decimal? AvgCost { get { return BusinessObject.AvgCost; } }

		/// <summary>
		/// Last Cost, its a nullable decimal
		/// </summary>
		public decimal? LastCost { get { return BusinessObject.LastCost; } }
        #endregion
       
        #region IUIChecked implemention
        /// <summary>
        /// The checkable interface is backed by Selected, so ticking the list box and setting
        /// Selected are the same thing.
        /// </summary>
        public bool Checked { get { return Selected; } set { Selected = value; } }
		/// <summary>
		/// Indicates if data is UIChecked List is Read Only
		/// </summary>
		public bool ReadOnly { get; set; }
		#endregion
	}
}
