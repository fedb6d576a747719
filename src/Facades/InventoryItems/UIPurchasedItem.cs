namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using Base;
	using TaxCodes;
	using Cards;
	using API.Base;
	using VALNEVIK.Huxley.API.Entities;
	using VALNEVIK.Huxley.API.Services.Entities;
	using Framework.ModelProperties;
	using Presentation.API.PresentationEntities;

	/// <summary>
	/// UI wrapper for Item's Information Tab
	/// </summary>
	public class UIPurchasedItem : UIEntity<IPurchasedItem>
	{
		/// <summary>
		/// Default Constructor for UIPurchasedItem
		/// </summary>
		/// <param name="purchasedItem"></param>
		public UIPurchasedItem(IPurchasedItem purchasedItem) : base(purchasedItem) { }
	   
		#region Private members

		private UITaxCode _uiTaxCode;

		private UICardLookup _uiCard;

		#endregion

		#region public methods

		/// <summary>
		/// Item tax buy tax code
		/// </summary>
		[BusinessEntityPropertyMapping("BuyTaxCodeId")]
		public UITaxCode BuyTaxCode
		{
			get
			{
				// Built lazily from the stored id the first time it is read; later reads return
				// the cached wrapper.
				if (BusinessObject.BuyTaxCodeId != null && _uiTaxCode == null)
					_uiTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.BuyTaxCodeId);

				return _uiTaxCode;
			}

			set
			{
				// The cache and the stored id are set together, so the getter and the business
				// object agree. A null clears both.
				_uiTaxCode = value;

				if (value != null)
					BusinessObject.BuyTaxCodeId = value.Id;
				else
					BusinessObject.BuyTaxCodeId = null;
			}
		}

		/// <summary>
		/// Supplier which sold this item
		/// </summary>
		[BusinessEntityPropertyMapping("SupplierId")]
		public UICardLookup Supplier
		{
			get
			{
				// Looked up only when a supplier id exists and nothing is cached yet.
				if (BusinessObject.SupplierId.HasValue && _uiCard == null)
					_uiCard = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.SupplierId);

				return _uiCard;
			}
			
			set
			{
				// Keeps the cached lookup and SupplierId in step; null removes the supplier.
				_uiCard = value;

				if (value != null)
					BusinessObject.SupplierId = value.Id;
				else
					BusinessObject.SupplierId = null;
			}
		}

		/// <summary>
		/// Supplier's item number
		/// </summary>
		public string SupplierItemNumber
		{
			get { return BusinessObject.SupplierItemNumber; }
			set { BusinessObject.SupplierItemNumber = value; }
		}

		/// <summary>
		/// Unit of measure when buying item
		/// </summary>
		public string BuyingUnitOfMeasure
		{
			get { return BusinessObject.BuyingUnitOfMeasure; }
			set { BusinessObject.BuyingUnitOfMeasure = value; }
		}

		/// <summary>
		/// Standard cost for buying the item
		/// </summary>
		public decimal StandardCost
		{
			get { return BusinessObject.StandardCost; }
			set { BusinessObject.StandardCost = value; }
		}

		/// <summary>
		/// Last purchased price
		/// </summary>
		public decimal LastPurchasedPrice
		{
			// Read-only; this value is set by purchases, not edited on this tab.
			get { return BusinessObject.LastPurchasedPrice; }
		}

		/// <summary>
		/// How many base selling unit of measure per buying unit, example: 1 box of paper clips contain 0.5 buying unit of measure, then this property would be 0.5
		/// </summary>
		public double? NumberItemsPerBuyingUnit
		{
			get { return BusinessObject.NumberItemsPerBuyingUnit; }
			set { BusinessObject.NumberItemsPerBuyingUnit = value; }
		}

		/// <summary>
		/// Restocking alert level, nullable double.
		/// </summary>
		[BusinessEntityPropertyMapping("RestockingAlertLevel")]
		public double? RestockingAlertLevel
		{
			get { return BusinessObject.RestockingAlertLevel; }
			set { BusinessObject.RestockingAlertLevel = value; }
		}

		/// <summary>
		/// Default reorder quantity, nullable double.
		/// </summary>
		[BusinessEntityPropertyMapping("DefaultReorderQuantity")]
		public double? DefaultReorderQuantity
		{
			get { return BusinessObject.DefaultReorderQuantity; }
			set { BusinessObject.DefaultReorderQuantity = value; }
		}
		#endregion
	}
}
