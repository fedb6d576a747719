/*
 * Wraps an inventory item business object for the item screens, exposing its fields as bindable
 * properties and building cached UI wrappers for its accounts, custom fields, custom lists, image,
 * buying, selling and inventory details, and monthly history. Services are created from the
 * Context on each use. Many derived values can be pre-loaded through the Inject methods so that
 * later reads skip service calls. Stock figures are read only for saved inventoried items, and
 * they feed the available quantity, the average cost and the formatted current value. The Clone
 * methods build wrappers over the current detail parts, and OnValidationSuccess assigns these back
 * once the matching IsSold, IsBought or IsInventory flag passes validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	public class UIItem : UIEntity<IItem>, IConvertible
	{

		/// <summary>
		/// Item built on the first read of ClonedItem, with new sold, purchased and inventoried
		/// parts already attached.
		/// </summary>
		private IItem _clonedItem;
		/// <summary>
		/// Wrappers set by CloneBuyingDetails, CloneSellingDetails and CloneInventoryDetails.
		/// OnValidationSuccess assigns them back to the item; while one is null, that step changes
		/// nothing.
		/// </summary>
		private UIPurchasedItem _clonedPurchasedItem;
		private UISoldItem _clonedSoldItem;
		private UIInventoriedItem _clonedInventoriedItem;
		/// <summary>
		/// Outputs of CalcSellPriceAmounts. The getters fill them on the first read.
		/// </summary>
		private decimal _sellPriceExTax;
		private decimal _sellPriceIncTax;
		private decimal _sellPriceTaxAmount;
		/// <summary>
		/// Starts true so that the first read of either sell price runs CalcSellPriceAmounts. The
		/// getters then set it to false, and later reads return the stored amounts.
		/// </summary>
		private bool _sellPriceTaxIsDirty = true;
		/// <summary>
		/// Filled by InjectCurrentValue or by the CurrentValue getter. AverageCost reads only this
		/// field and never fetches it.
		/// </summary>
		private decimal? _currentValue;
		/// <summary>
		/// Inverted each time IsBought is set to a value that differs from the current one. Setting
		/// it back again therefore returns it to false: true means an odd number of real changes.
		/// </summary>
		private bool _isPurchasedStateChanged;
		private bool _isSoldStateChanged;
		/// <summary>
		/// Account wrappers built from the stored account ids on the first read. The matching
		/// setter replaces the wrapper and the id together.
		/// </summary>
		private UIAccount _expenseAccount;
		private UIAccount _costOfSalesAccount;
		private UIAccount _inventoryAccount;
		private UIAccount _incomeAccount;
		/// <summary>
		/// Custom field and list definitions for all types. They come from injection or from one
		/// service fetch, and are filtered in memory on each lookup.
		/// </summary>
		private IEnumerable<ICustomField> _customField;
		private IEnumerable<ICustomList> _customList;
		/// <summary>
		/// Last value read or written for custom fields 1 to 3. The getters refresh it from the
		/// business object when an entry exists at that index.
		/// </summary>
		private string _customFieldValue1;
		private string _customFieldValue2;
		private string _customFieldValue3;
		/// <summary>
		/// Wrappers for the item's selected custom list values. They are built from injected values
		/// or from the ids in CustomListValues.
		/// </summary>
		private IList<UICustomListValue> _uiCustomListValue;
		private UICustomListValue _customListValue1;
		private UICustomListValue _customListValue2;
		private UICustomListValue _customListValue3;
		/// <summary>
		/// Injected quantities. While a field is null, its getter asks the inventory service and
		/// does not store the answer, so every such read makes a service call.
		/// </summary>
		private double? _onHandQty;
		private decimal? _onOrderQty;
		private decimal? _onCommittedQty;
		/// <summary>
		/// Price levels passed to every UISoldItem wrapper at the time the wrapper is built.
		/// </summary>
		private IEnumerable<IPriceLevel> _priceLevel;
		private UIItemImage _uiItemImage;
		private UIPurchasedItem _uiPurchasedItem;
		private UISoldItem _uiSoldItem;
		private UIItemHistoryLineList _historylines;
		/// <summary>
		/// Per-year history lists, each built on its own first read.
		/// </summary>
		private UIItemHistoryLineList _itemHistoryYear0;
		private UIItemHistoryLineList _itemHistoryYear1;
		private UIItemHistoryLineList _itemHistoryYear2;
		private UIItemHistoryLineList _itemHistoryYear3;
		private UIItemHistoryLineList _itemHistoryYear4;
		private UIItemHistoryLineList _itemHistoryYear5;
		private UIItemHistoryLineList _itemHistoryYear6;
		private UIInventoriedItem _uiInventoriedItem;

		/// <summary>
		/// A new service is created from the Context on every read. The service properties below
		/// work the same way.
		/// </summary>
		private IItemService Service { get { return this.Context.CreateService<IItemService>(); } }

		private IIntItemService ItemService { get { return this.Context.CreateService<IIntItemService>(); } }

		private IPresentationInventoryService InventoryService { get { return this.Context.CreateService<IPresentationInventoryService>(); } }

		/// <summary>
		/// The first read creates a blank item and gives it all three detail parts, so later code
		/// can use any of them. Later reads return the same instance.
		/// </summary>
		private IItem ClonedItem { get
			{
				if (this._clonedItem == null)
				{
					_clonedItem = Service.GetNewItem();
					_clonedItem.SoldItem = ItemService.GetSoldItem();
					_clonedItem.PurchasedItem = ItemService.GetPurchasedItem();
					_clonedItem.InventoriedItem = ItemService.GetInventoriedItem();
				}
				return _clonedItem;
			}
		}


		private ICustomFieldService CustomFieldService { get { return this.Context.CreateService<ICustomFieldService>(); } }

		private ICustomListService CustomListService { get { return this.Context.CreateService<ICustomListService>(); } }

		public ICustomListValueService CustomListValueService { get { return this.Context.CreateService<ICustomListValueService>(); } }

		/// <summary>
		/// Lookup wrapper built by GetUIEntityFromLookup and then reused.
		/// </summary>
		private UIItemLookup domainObject;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="inventoryItem">The item being created.</param>
		public UIItem(IItem inventoryItem)
			: base(inventoryItem)
		{
			this._itemHistoryYear2 = this._itemHistoryYear1 = this._itemHistoryYear0 = null;
			this._itemHistoryYear4 = this._itemHistoryYear3 = this._itemHistoryYear5 = this._itemHistoryYear6 = null;
		}

		/// <summary>
		/// Gets or sets the item Number.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("ItemNumber")]
		public string ItemNumber
		{
			get { return this.BusinessObject.ItemNumber; }
			// Trims surrounding whitespace from item numbers. A null value is stored as null
			// rather than trimmed.
			set { this.BusinessObject.ItemNumber = value == null ? value : value.Trim(); }
		}

		/// <summary>
		/// Gets or sets the item Name.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("ItemName")]
		public string ItemName
		{
			get { return this.BusinessObject.ItemName; }
			set { this.BusinessObject.ItemName = value; }
		}

		/// <summary>
		/// Gets or sets whether the item is inactive.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("IsInactive")]
		public bool IsInactive
		{
			get { return this.BusinessObject.IsInactive; }
			set { this.BusinessObject.IsInactive = value; }
		}

		/// <summary>
		/// Gets the number of this item that is currently on hand.
		/// </summary>
		public Double OnHand
		{
			get
			{
				Double onHand = 0;
				// New or non-inventoried items report 0 without any service call.
				if (!this.BusinessObject.IsNew && this.BusinessObject.IsInventoried)
				{
					// An injected quantity takes priority over the service value.
					onHand = this._onHandQty.HasValue ? this._onHandQty.Value : this.InventoryService.GetOnHandQuantity(this.BusinessObject.Id);
				}
				return onHand;
			}
		}


		public String CurrentValue
		{
			get
			{
				decimal val = 0;
				// The value is fetched at most once and kept in _currentValue, so later reads and
				// AverageCost reuse it.
				if (!this.BusinessObject.IsNew && this.BusinessObject.IsInventoried && !this._currentValue.HasValue)
				{
					_currentValue = InventoryService.GetCurrentValue(this.BusinessObject.Id);
				}
				if (this._currentValue.HasValue)
				{
					val = _currentValue.Value;
				}

				// Shows "N/A" when the value's sign disagrees with the stock on hand, or when
				// there is value but no stock. With && binding before ||, a value of 50 with -2 on
				// hand gives "N/A", while 0 with 0 on hand passes. OnHand is read up to four
				// times, and each read can call the service.
				if (val > 0 && OnHand < 0 || val < 0 && OnHand > 0 || (val != 0 && OnHand == 0))
				{
					return "N/A";
				}

				// Math.Round uses round-half-to-even, then the culture currency format applies.
				// For example, 2.345 becomes 2.34, shown as "$2.34" under an en-US culture.
				return string.Format("{0:c2}", Math.Round(val, 2));
			}
		}


		/// <summary>
		/// The per-unit value is scaled to selling units and formatted with the UI culture's
		/// currency symbol, or returns "N/A" when the signs of value and stock don't fit.
		/// </summary>
		public String AverageCost
		{
			get
			{
				decimal val = 0;
				decimal tmpCurrentValue = 0.0m;
				if (!this.BusinessObject.IsNew && this.BusinessObject.IsInventoried)
				{
					// Only the cached value is used here. Unless CurrentValue was read or
					// InjectCurrentValue called first, the cost is worked out from 0.
					if (this._currentValue.HasValue)
						tmpCurrentValue = this._currentValue.Value;
					// With nothing on hand the division is skipped and the cost stays 0.
					if (OnHand != 0)
						val = tmpCurrentValue / (decimal)OnHand;
					// Converts cost per item to cost per selling unit. A value of 100 over 20 on
					// hand gives 5, and with 12 items per selling unit this becomes 60.
					if (this.SoldItem != null)
					{
						if (this.SoldItem.NumberItemsPerSellingUnit.HasValue)
						{
							val = val * (decimal)this.SoldItem.NumberItemsPerSellingUnit;
						}
					}
				}

				// Stricter than CurrentValue: a negative value is "N/A" whatever the stock, and a
				// positive value needs stock above zero.
				if ((tmpCurrentValue > 0 && OnHand <= 0) || (tmpCurrentValue < 0 && OnHand > 0) || (tmpCurrentValue < 0 && OnHand < 0) || (tmpCurrentValue != 0 && OnHand == 0))
				{
					return "N/A";
				}

				// The currency symbol is quoted as a literal in a custom format that shows at
				// least two and at most four decimals, so 60 becomes "$60.00". The symbol comes
				// from CurrentUICulture, but separators come from the CurrentCulture that
				// string.Format uses.
				CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
				return string.Format("{0:'" + ci.NumberFormat.CurrencySymbol + "'#,##0.00##}", val);
			}
		}
	

		/// <summary>
		/// Gets the status of the number of this item that is currently on sales orders.
		/// </summary>
		public decimal OnSalesOrder
		{
			get
			{
				decimal onSalesOrder = 0;
				if (!this.BusinessObject.IsNew && this.BusinessObject.IsInventoried)
				{
					// Committed quantity comes from injection or from the service, then is
					// multiplied by items per selling unit. For example, 3 becomes 36 with 12 per
					// unit.
					onSalesOrder = this._onCommittedQty.HasValue ? this._onCommittedQty.Value : this.InventoryService.GetCommittedQuantity(this.BusinessObject.Id);
				
					if (this.SoldItem != null)
					{
						if (this.SoldItem.NumberItemsPerSellingUnit.HasValue)
						{
							onSalesOrder = onSalesOrder * (decimal)this.SoldItem.NumberItemsPerSellingUnit;
						}
					}
				}
				return onSalesOrder;

			}
		}

		/// <summary>
		/// Gets the status of the number of this item that is currently on purchases orders.
		/// </summary>
		public decimal OnPurchaseOrder
		{
			get
			{
				decimal onPurchaseOrder = 0;

				if (!this.BusinessObject.IsNew && this.BusinessObject.IsInventoried)
				{
					// On-order quantity comes from injection or from the service, then is
					// multiplied by items per buying unit. For example, 2 becomes 24 with 12 per
					// unit.
					onPurchaseOrder = this._onOrderQty.HasValue ? this._onOrderQty.Value : InventoryService.GetOnOrderQuantity(this.BusinessObject.Id);

					if (this.PurchasedItem != null)
					{
						if (this.PurchasedItem.NumberItemsPerBuyingUnit.HasValue)
						{
							onPurchaseOrder = onPurchaseOrder * (decimal)this.PurchasedItem.NumberItemsPerBuyingUnit;
						}
					}
				}
				return onPurchaseOrder;
			}
		}

		
		public decimal AvailableQuantity
		{
			get {

				decimal availableQty = 0;
				if (this.BusinessObject.IsInventoried)
				{
					// Stock on hand plus incoming minus committed. For example, 10 + 24 - 36 gives
					// -2. New items reach 0 here because each part returns 0 for them.
					availableQty = (decimal)this.OnHand + this.OnPurchaseOrder - this.OnSalesOrder;
				}		
				return availableQty;
			}
		}

		/// <summary>
		/// Gets or sets the item is bought.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("IsPurchased")]
		public bool IsBought
		{
			get { return this.BusinessObject.IsPurchased; }
			set
			{
				// Compared before PurchasedItem is replaced, so the toggle sees the old state.
				if (value != this.BusinessObject.IsPurchased)
				{
					this._isPurchasedStateChanged = !this._isPurchasedStateChanged;
				}
				// Turning on keeps an existing purchased part and creates one only if it is
				// missing. Turning off removes the part.
				this.BusinessObject.PurchasedItem = value ? (this.BusinessObject.PurchasedItem ?? ItemService.GetPurchasedItem()) : null;
				// This property name is what OnValidationSuccess matches.
				this.InvokeUIPropertyChanged("IsBought");
			}
		}

		public bool IsPurchasedStateChanged { get { return this._isPurchasedStateChanged; } }

		/// <summary>
		/// Gets or sets the item is sold.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("IsSold")]
		public bool IsSold
		{
			get { return this.BusinessObject.IsSold; }
			set
			{
				if (value != this.BusinessObject.IsSold)
				{
					this._isSoldStateChanged = !this._isSoldStateChanged;
				}
				// Keeps an existing sold part when turning on, and drops it when turning off.
				this.BusinessObject.SoldItem = value ? (this.BusinessObject.SoldItem ?? ItemService.GetSoldItem()) : null;
				// Clears the cached sold wrapper so the next SoldItem read wraps the part that was
				// just set or cleared.
				ReinitialiseSoldItem();
				this.InvokeUIPropertyChanged("IsSold");
			}
		}

		public bool IsSoldStateChanged { get { return this._isSoldStateChanged; } }

		/// <summary>
		/// Gets or sets the item is inventoried.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("IsInventoried")]
		public bool IsInventory
		{
			get { return this.BusinessObject.IsInventoried; }
			set
			{
				// Unlike IsBought and IsSold, this setter keeps no changed-state flag.
				this.BusinessObject.InventoriedItem = value ? (this.BusinessObject.InventoriedItem ?? ItemService.GetInventoriedItem()) : null;
				this.InvokeUIPropertyChanged("IsInventory");
			}
		}


		/// <summary>
		/// Gets or sets the buy account.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("BuyAcctId")]
		public UIAccount BuyAcct
		{
			get
			{
				// Inventoried and sold items book to cost of sales. Purchased items that are not
				// inventoried, or are also sold, book to expense. For example, a bought and
				// inventoried item that is not sold gets null, and so does an item that is only
				// sold.
				if (this.BusinessObject.IsInventoried && this.BusinessObject.IsSold)
				{
					return this.CostOfSalesAccount;
				}
				if (this.BusinessObject.IsPurchased && !this.BusinessObject.IsInventoried || this.BusinessObject.IsPurchased && this.BusinessObject.IsSold)
				{
					return this.ExpenseAccount;
				}
				return null;
			}
			set
			{
				// Follows the same case order as the getter. When neither case applies, the
				// assigned account is discarded.
				if (this.BusinessObject.IsInventoried && this.BusinessObject.IsSold)
				{
					this.CostOfSalesAccount = value;
					return;
				}
				if (this.BusinessObject.IsPurchased && !this.BusinessObject.IsInventoried || this.BusinessObject.IsPurchased && this.BusinessObject.IsSold)
				{
					this.ExpenseAccount = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the sell account.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("SellAcctId")]
		public UIAccount SellAcct
		{
			// Alias of IncomeAccount, so both names read and write the same cached wrapper and id.
			get { return this.IncomeAccount; }
			set { this.IncomeAccount = value; }
		}


		/// <summary>
		/// Gets or sets the Inventory account.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("InventoriedAcctId")]
		public UIAccount InventoriedAcct
		{
			// Alias of InventoryAccount.
			get { return this.InventoryAccount; }
			set { this.InventoryAccount = value; }
		}

		/// <summary>
		/// Gets or sets the account to which buied items will be debited.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("ExpenseAccountId")]
		[VALNEVIK.Huxley.UI.API.Base.SecondaryValidationPropertyMappingAttribute("BuyAcctId")]
		public UIAccount ExpenseAccount
		{
			get
			{
				// While the wrapper is null, each read calls BuildUIObject again with the current
				// id.
				if (this._expenseAccount == null)
					this._expenseAccount = this.BuildUIObject<IAccountService, IAccount, UIAccount>
						(this.BusinessObject.ExpenseAccountId);

				return this._expenseAccount;
			}
			set
			{
				this._expenseAccount = value;
				// A null account clears the stored id, so the wrapper and the id stay in step.
				if (value != null)
					this.BusinessObject.ExpenseAccountId = value.Id;
				else
					this.BusinessObject.ExpenseAccountId = null;
			}
		}


		/// <summary>
		/// Gets or sets the cost of sales account.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("CostOfSalesAccountId")]
		[VALNEVIK.Huxley.UI.API.Base.SecondaryValidationPropertyMappingAttribute("BuyAcctId")]
		public UIAccount CostOfSalesAccount
		{
			get
			{
				if (this._costOfSalesAccount == null)
					this._costOfSalesAccount = this.BuildUIObject<IAccountService, IAccount, UIAccount>
						(this.BusinessObject.CostOfSalesAccountId);
				return this._costOfSalesAccount;
			}
			set
			{
				this._costOfSalesAccount = value;
				if (value != null)
					this.BusinessObject.CostOfSalesAccountId = value.Id;
				else
					this.BusinessObject.CostOfSalesAccountId = null;
			}
		}

		/// <summary>
		/// Gets or sets the asset account in which the inventory is held.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("AssetAccountId")]
		[VALNEVIK.Huxley.UI.API.Base.SecondaryValidationPropertyMappingAttribute("InventoriedAcctId")]
		public UIAccount InventoryAccount
		{
			get
			{
				if (this._inventoryAccount == null)
					this._inventoryAccount = this.BuildUIObject<IAccountService, IAccount, UIAccount>
						(this.BusinessObject.AssetAccountId);
				return this._inventoryAccount;
			}
			set
			{
				this._inventoryAccount = value;
				if (value != null)
					this.BusinessObject.AssetAccountId = value.Id;
				else
					this.BusinessObject.AssetAccountId = null;
			}
		}


		/// <summary>
		/// Gets or sets the account to which sold items will be credited.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("IncomeAccountId")]
		[VALNEVIK.Huxley.UI.API.Base.SecondaryValidationPropertyMappingAttribute("SellAcctId")]
		public UIAccount IncomeAccount
		{
			get
			{
				if (this._incomeAccount == null)
					this._incomeAccount = this.BuildUIObject<IAccountService, IAccount, UIAccount>
						(this.BusinessObject.IncomeAccountId);
				return this._incomeAccount;
			}
			set
			{
				this._incomeAccount = value;
				if (value != null)
					this.BusinessObject.IncomeAccountId = value.Id;
				else
					this.BusinessObject.IncomeAccountId = null;
			}
		}

		/// <summary>
		/// Gets or sets the item description.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("ItemDescription")]
		public string Description
		{
			get { return this.BusinessObject.ItemDescription; }
			set { this.BusinessObject.ItemDescription = value; }
		}


		/// <summary>
		/// Gets or sets the use item description.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("UseItemDescriptionOnSalesPurchases")]
		public bool UseDescription
		{
			get { return this.BusinessObject.UseItemDescriptionOnSalesPurchases; }
			set { this.BusinessObject.UseItemDescriptionOnSalesPurchases = value; }
		}

		#region custom field property members

		/// <summary>
		/// Gets the first custom field label.  
		/// </summary>
		public string CustomFieldLabel1
		{
			// Appends a colon to the name of the item custom field at index 0. If no field exists
			// at that index, FirstOrDefault gives null, and reading Name then throws.
			get{return this.GetCustomFieldByTypeIndex(CustomFieldType.Item, 0).Name + ":";}
		}

		/// <summary>
		/// Gets the second custom field label. 
		/// </summary>
		public string CustomFieldLabel2
		{
			get{return this.GetCustomFieldByTypeIndex(CustomFieldType.Item, 1).Name + ":";}
		}

		/// <summary>
		/// Gets the third custom field label.  
		/// </summary>
		public string CustomFieldLabel3
		{
			get{return this.GetCustomFieldByTypeIndex(CustomFieldType.Item, 2).Name + ":";}
		}

		/// <summary>
		/// Injects custom field into the model.
		/// </summary>
		public void InjectCustomFields(IEnumerable<VALNEVIK.Huxley.API.Entities.ICustomField> list)
		{
			// Any non-null list, even an empty one, stops GetCustomFieldByTypeIndex from fetching.
			this._customField = list;
		}

		/// <summary>
		/// Gets the custom field from injected set of custom fields by type and index key. 
		/// </summary>
		public VALNEVIK.Huxley.API.Entities.ICustomField GetCustomFieldByTypeIndex(CustomFieldType customFieldType, int index)
		{
			if (this._customField == null)
			{
				// Fetches all custom fields once. Later calls filter the same set.
				this._customField = CustomFieldService.GetAllCustomFields();
			}
			// Returns the first field matching both index and type, or null if none matches.
			return this._customField.Where(p => p.FieldIndex == index && p.Type == customFieldType).FirstOrDefault();
		}

		#region Custom List

		/// <summary>
		/// Injects custom list into the model.
		/// </summary>
		public void InjectCustomLists(IEnumerable<ICustomList> list)
		{
			this._customList = list;
		}

		/// <summary>
		/// Gets the custom list from injected set of custom lists by type and index key. 
		/// </summary>
		public ICustomList GetCustomListByTypeIndex(CustomListType customListType, int index)
		{
			if (this._customList == null)
			{
				// Fetches all custom lists once. Later calls filter this set.
				this._customList = CustomListService.GetAllCustomLists();
			}
			return this._customList.Where(p => p.ListIndex == index && p.Type == customListType).FirstOrDefault();
		}
		#endregion Custom List
		#endregion custom field property members


		#region CustomFieldValue

		public UIItemCustomFieldValueList CustomFieldValues
		{
			get
			{
				if (this.BusinessObject.CustomFieldValues != null)
				{
					// A new wrapper is built with context and validator on every read. Null is
					// returned when the business object has no values collection.
					var result = new UIItemCustomFieldValueList(this.BusinessObject.CustomFieldValues);
					result.SetContext(this.Context);
					result.SetValidator(this.ValidationService);
					return result;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets and Sets the first custom field value.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("Value")]
		public string CustomFieldValue1
		{
			get
			{
				if (this.CustomFieldValues != null)
				{
					// Custom field 1 maps to Index 0, field 2 to Index 1, and field 3 to Index 2.
					var customField = this.CustomFieldValues.Where(x => x.Index == 0).FirstOrDefault();
					if (customField != null)
					{
						this._customFieldValue1 = customField.Value;
					}
				}
				return this._customFieldValue1;
			}
			set
			{
				this._customFieldValue1 = value;
				// With no entry at this index, a non-null value creates one through ItemService
				// and adds it to the business object. Null adds nothing.
				if (this.CustomFieldValues.Where(x => x.Index == 0).FirstOrDefault() == null)
				{

					if (value != null)
					{
						var customField = ItemService.GetNewItemCustomFieldValue();
						customField.Index = 0;
						customField.Value = value;
						this.BusinessObject.CustomFieldValues.Add(customField);
					}
				}
				else
				{
					// An existing entry stores null as an empty string.
					this.CustomFieldValues.Where(x => x.Index == 0).FirstOrDefault().Value = value ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets and Sets the second custom field value.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("Value")]
		public string CustomFieldValue2
		{
			get
			{
				if (this.CustomFieldValues != null)
				{
					var customField = this.CustomFieldValues.Where(x => x.Index == 1).FirstOrDefault();
					if (customField != null)
					{
						this._customFieldValue2 = customField.Value;
					}
				}
				return this._customFieldValue2;
			}
			set
			{
				this._customFieldValue2 = value;
				if (this.CustomFieldValues.Where(x => x.Index == 1).FirstOrDefault() == null)
				{

					if (value != null)
					{
						var customField = ItemService.GetNewItemCustomFieldValue();
						customField.Index = 1;
						customField.Value = value;
						this.BusinessObject.CustomFieldValues.Add(customField);
					}
				}
				else
				{
					this.CustomFieldValues.Where(x => x.Index == 1).FirstOrDefault().Value = value ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets and Sets the third custom field value.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("Value")]
		public string CustomFieldValue3
		{
			get
			{
				if (this.CustomFieldValues != null)
				{
					var customField = this.CustomFieldValues.Where(x => x.Index == 2).FirstOrDefault();
					if (customField != null)
					{
						this._customFieldValue3 = customField.Value;
					}
				}
				return this._customFieldValue3;
			}
			set
			{
				this._customFieldValue3 = value;
				if (this.CustomFieldValues.Where(x => x.Index == 2).FirstOrDefault() == null)
				{

					if (value != null)
					{
						var customField = ItemService.GetNewItemCustomFieldValue();
						customField.Index = 2;
						customField.Value = value;
						this.BusinessObject.CustomFieldValues.Add(customField);
					}
				}
				else
				{
					this.CustomFieldValues.Where(x => x.Index == 2).FirstOrDefault().Value = value ?? string.Empty;
				}
			}
		}
		#endregion CustomFieldValue


		#region CustomListValue

		/// <summary>
		/// Gets the first custom list label.  
		/// </summary>
		public string CustomListLabel1
		{
			// Same pattern as the custom field labels, using the item custom list at index 0.
			get{return this.GetCustomListByTypeIndex(CustomListType.Item, 0).Name + ":";}
		}

		/// <summary>
		/// Gets the second custom list label.  
		/// </summary>
		public string CustomListLabel2
		{
			get{return this.GetCustomListByTypeIndex(CustomListType.Item, 1).Name + ":";}
		}

		/// <summary>
		/// Gets the third custom list label.  
		/// </summary>
		public string CustomListLabel3
		{
			get{return this.GetCustomListByTypeIndex(CustomListType.Item, 2).Name + ":";}
		}


		/// <summary>
		/// Gets the custom list value list.
		/// </summary>
		public IList<int> CustomListValues { get { return this.BusinessObject.CustomListValues; } }

		/// <summary>
		/// Injects custom list values into the model. 
		/// </summary>
		public void InjectCustomListValues(IEnumerable<ICustomListValue> list)
		{
			// Replaces any earlier wrappers. Each slot then takes the first non-null wrapper whose
			// CustomListId equals the id of the item custom list at that index, so lists must
			// exist at indices 0 to 2.
			this._uiCustomListValue = new List<UICustomListValue>();
			foreach(var cl in list)
			{
				this._uiCustomListValue.Add(this.BuildUIObject<ICustomListValue,UICustomListValue>(cl));
			}
			// The property returns _uiCustomListValue directly here, because that field was just
			// set.
			this._customListValue1 = uiCustomListValue.Where(x => x != null).Where(x => x.BusinessObject.CustomListId == this.GetCustomListByTypeIndex(CustomListType.Item, 0).Id).FirstOrDefault();
			this._customListValue2 = uiCustomListValue.Where(x => x != null).Where(x => x.BusinessObject.CustomListId == this.GetCustomListByTypeIndex(CustomListType.Item, 1).Id).FirstOrDefault();
			this._customListValue3 = uiCustomListValue.Where(x => x != null).Where(x => x.BusinessObject.CustomListId == this.GetCustomListByTypeIndex(CustomListType.Item, 2).Id).FirstOrDefault();
		}

		private IList<UICustomListValue> uiCustomListValue
		{
			get
			{
				// Wrappers are built only when ids exist and none are cached, one service call per
				// id. With no ids and nothing injected, the property returns null.
				if (this.CustomListValues.Count > 0 && this._uiCustomListValue == null)
				{
					this._uiCustomListValue = new List<UICustomListValue>();
					foreach (int id in this.CustomListValues)
					{
						this._uiCustomListValue.Add(this.BuildUIObject<ICustomListValue, UICustomListValue>(this.CustomListValueService.GetItemById(id)));
					}
				}
				return this._uiCustomListValue;
			}
		}

		/// <summary>
		/// Swaps a slot's selection in both the id list and the wrapper list. The ref parameter
		/// lets all three CustomListValue properties share this routine.
		/// </summary>
		private void SetCustomListValue(ref UICustomListValue cachedCustomListValue, UICustomListValue newCustomListValue)
		{
			if (cachedCustomListValue != null)
			{
				int oldId = cachedCustomListValue.Id;
				// Removes the old selection's id and wrapper before the new one is added.
				this.CustomListValues.Remove(this.CustomListValues.Where(x => x == oldId).FirstOrDefault());
				if (this.uiCustomListValue != null)
				{
					this.uiCustomListValue.Remove(this.uiCustomListValue.Where(x => x.Id == oldId).FirstOrDefault());
				}
			}
			if (newCustomListValue != null)
			{
				// The id and the wrapper are added together so both collections describe the same
				// selection.
				this.CustomListValues.Add(newCustomListValue.Id);
				this.uiCustomListValue.Add(newCustomListValue);
			}
			// Writes through the ref parameter to the caller's backing field.
			cachedCustomListValue = newCustomListValue;
		}

		/// <summary>
		/// Gets and Sets the first custom list value.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("CustomListValues")]
		public UICustomListValue CustomListValue1
		{
			get
			{
				// With no cached slot, picks the first wrapper whose parent list has index 0. This
				// matches on ListIndex rather than on the list id that InjectCustomListValues
				// uses.
				if (this._customListValue1 == null && uiCustomListValue != null)
					this._customListValue1 = uiCustomListValue.Where(x => x.ParentCustomList != null && x.ParentCustomList.ListIndex == 0).FirstOrDefault();
				return this._customListValue1;
			}
			set
			{
				SetCustomListValue(ref this._customListValue1, value);
			}
		}

		/// <summary>
		/// Gets and Sets the second custom list value.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("CustomListValues")]
		public UICustomListValue CustomListValue2
		{
			get
			{
				if (this._customListValue2 == null && uiCustomListValue != null)
					this._customListValue2 = uiCustomListValue.Where(x => x.ParentCustomList != null && x.ParentCustomList.ListIndex == 1).FirstOrDefault();
				return this._customListValue2;
			}
			set
			{
				SetCustomListValue(ref this._customListValue2, value);
			}
		}

		/// <summary>
		/// Gets and Sets the third custom list value.
		/// </summary>
		[VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("CustomListValues")]
		public UICustomListValue CustomListValue3
		{
			get
			{
				if (this._customListValue3 == null && this.uiCustomListValue != null)
					this._customListValue3 = uiCustomListValue.Where(x => x.ParentCustomList != null && x.ParentCustomList.ListIndex == 2).FirstOrDefault();
				return this._customListValue3;
			}
			set
			{
				this.SetCustomListValue(ref this._customListValue3, value);
			}
		}
		#endregion CustomListValue


		/// <summary>
		/// Injects the current value into the model.
		/// </summary>
		public void InjectCurrentValue(decimal currentValue)
		{
			// Injected values take priority over service calls. The stock getters use them only
			// for saved inventoried items.
			this._currentValue = currentValue;
		}

		/// <summary>
		/// Injects the on hand quantity into the model.
		/// </summary>
		public void InjectOnHandQuantity(Double onHandQty)
		{
			this._onHandQty = onHandQty;
		}

		/// <summary>
		/// Injects the on order quantity into the model.
		/// </summary>
		public void InjectOnOrderQuantity(decimal onOrderQty)
		{
			this._onOrderQty = onOrderQty;
		}

		/// <summary>
		/// Injects the committed quantity into the model.
		/// </summary>
		public void InjectOnCommittedQuantity(decimal onCommittedQty)
		{
			this._onCommittedQty = onCommittedQty;
		}

		/// <summary>
		/// Injects the price level for the item into the model.
		/// </summary>
		public void InjectPriceLevel(IEnumerable<IPriceLevel> levels)
		{
			// Must come before the first SoldItem read. The levels reach a wrapper only when it is
			// built, so an existing one keeps its old levels until ReinitialiseSoldItem clears it.
			this._priceLevel = levels;
		}

		/// <summary>
		/// Injects the item image.
		/// </summary>
		public void InjectItemImage(IItemImage image)
		{
			this._uiItemImage = BuildUIObject<IItemImage, UIItemImage>(image);
		}

		/// <summary>
		/// Gets the UI item image object, creates it if none exists.
		/// </summary>
		public UIItemImage uiItemImage
		{
			get
			{
				// Saved items get their stored image, or a new image record if none exists, so
				// there is always a wrapper to assign to. Unsaved items with nothing injected get
				// null.
				if (this._uiItemImage == null && this.Id != 0)
				{
					var image = ItemService.GetItemImage(this.Id);
					if (image == null)
					{
						image = ItemService.GetNewItemImage(this.Id);
					}
						
					this._uiItemImage = BuildUIObject<IItemImage, UIItemImage>(image);
				}
				return this._uiItemImage;
			}
		}

		/// <summary>
		/// Gets or sets the image of this item.
		/// </summary>
		public Image ItemImage
		{
			get
			{
				if (this.uiItemImage != null)
				{
					return this.uiItemImage.ItemImage;
				}
				return null;
			}
			set
			{
				// Needs a wrapper: a saved item or an injected image.
				this.uiItemImage.ItemImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the purchased item of this item.
		/// </summary>
		public UIPurchasedItem PurchasedItem
		{
			get
			{
				if (this.BusinessObject.IsPurchased)
				{
					// Rebuilt when the business object's purchased part is no longer the one
					// wrapped, for example after IsBought created a new part. If the item is not
					// purchased, the last wrapper built is returned, which may be null.
					if (this._uiPurchasedItem == null || this._uiPurchasedItem.BusinessObject != this.BusinessObject.PurchasedItem)
					{
						this._uiPurchasedItem = BuildUIObject<IPurchasedItem, UIPurchasedItem>(this.BusinessObject.PurchasedItem);
					}
				}
				return this._uiPurchasedItem;
			}
			set
			{
				// A non-purchased item first gets a new purchased part and raises IsBought. A null
				// value then leaves that part in place.
				if (!this.BusinessObject.IsPurchased)
				{
					this.BusinessObject.PurchasedItem = ItemService.GetPurchasedItem();
					this.InvokeUIPropertyChanged("IsBought");
				}
					
				if (value != null)
				{
					// The given wrapper's part replaces the item's part, and a fresh wrapper is
					// built over it.
					this.BusinessObject.PurchasedItem = value.BusinessObject;
					this._uiPurchasedItem = BuildUIObject<IPurchasedItem, UIPurchasedItem>(this.BusinessObject.PurchasedItem);;
				}
			}
		}

		/// <summary>
		/// Drops the cached sold wrapper so the next SoldItem read rebuilds it with the current
		/// part and price levels.
		/// </summary>
		public void ReinitialiseSoldItem()
		{
			this._uiSoldItem = null;
		}

		/// <summary>
		/// Gets or sets the sold item of this item.
		/// </summary>
		public UISoldItem SoldItem
		{
			get
			{
				// Cached by a null check only. Unlike PurchasedItem, it does not notice a replaced
				// part until ReinitialiseSoldItem is called.
				if (this.BusinessObject.IsSold && this._uiSoldItem == null)
				{
					this._uiSoldItem = this.BuildUIObject<ISoldItem, UISoldItem>(this.BusinessObject.SoldItem);
					this._uiSoldItem.InjectPriceLevel(this._priceLevel);
				}
				return this._uiSoldItem;
			}
			set
			{
				if (!this.BusinessObject.IsSold)
				{
					// A non-sold item first gets a new sold part and raises IsSold.
					this.BusinessObject.SoldItem = ItemService.GetSoldItem();
					this.InvokeUIPropertyChanged("IsSold");
				}	
				if (value != null)
				{
					// Leaves _uiSoldItem unchanged, so the getter returns the previous wrapper
					// until ReinitialiseSoldItem clears it.
					this.BusinessObject.SoldItem = value.BusinessObject;
				}
			}
		}

		/// <summary>
		/// Gets or sets the history year of this item.
		/// </summary>
		public int HistoryYear { get; set; }

		/// <summary>
		/// returns new instance of the new UIItemHistoryLine and adds it to the HistoryLines.
		/// </summary>
		/// <param name="year">Year that this history shows data for</param>
		/// <param name="period">Period in year that this history shows data for</param>
		/// <returns>A new UIItemHistoryLine</returns>
		public UIItemHistoryLine GetNewHistoryLine(int year, int period)
		{
			// Builds a placeholder line for the given year and period. The line is flagged as a
			// dummy, carries the current bought and sold flags, and is added to HistoryLines.
			if (this.ItemService != null)
			{
				var newLine = ItemService.GetNewItemHistoryLine();
				newLine.HistoryYear = year;
				newLine.HistoryPeriod = period;
				var uiLine = this.BuildUIObject<IItemHistoryLine, UIItemHistoryLine>(newLine);
				uiLine.IsBoughtItem = this.IsBought;
				uiLine.IsSoldItem = this.IsSold;
				uiLine.IsDummy = true;
				this.HistoryLines.Add(uiLine);
				return uiLine;
			}
			else
				return null;
		}

		/// <summary>
		/// Gets the UIItemHistoryLine of this item.
		/// </summary>
		public UIItemHistoryLineList HistoryLines
		{
			get
			{
				// Built once, and only when the business object has a history collection.
				if (this.BusinessObject.HistoryLines != null && this._historylines == null)
				{
					this._historylines = this.BuildUIObject<IItemHistoryLine, UIItemHistoryLineList>(this.BusinessObject.HistoryLines);
				}
				return this._historylines;
			}
		}

		/// <summary>
		/// Gets the item history for the year = 0
		/// </summary>
		public UIItemHistoryLineList ItemHistoryYear0
		{         
			get
			{
				// On the first read, fills each period 1 to 12 for HistoryYear. For example,
				// stored periods 1, 2 and 5 are marked real, and placeholders are added for 3, 4
				// and 6 to 12. The list is then rebuilt from the business object's lines in period
				// order.
				if (this._itemHistoryYear0 == null)
				{
					var currentLines = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>((this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear)));
					for (int i = 1; i <= 12; i++)
					{
						// The lambdas run at once, through Count and FirstOrDefault, on a
						// per-iteration copy of i.
						int per = i;
						if (currentLines.Where(l => l.HistoryPeriod == per).Count() == 0)
						{
							GetNewHistoryLine(this.HistoryYear, i);
						}
						else
						{
							// If two lines share a period, only the first one found is marked as
							// real.
							currentLines.Where(l => l.HistoryPeriod == per).FirstOrDefault().IsDummy = false;
						}
					}
					this._itemHistoryYear0 = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>(this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear).OrderBy(l => l.HistoryPeriod));
				}
				// Reapplied on every read so that cached lines follow the current IsBought and
				// IsSold.
				this.SetItemHistoryLineProperties(this._itemHistoryYear0);
				return this._itemHistoryYear0;
			}
		}

		/// <summary>
		/// Gets the item history for the year = 1
		/// </summary>
		public UIItemHistoryLineList ItemHistoryYear1
		{
			get
			{
				// Built the same way as ItemHistoryYear0, filtering on HistoryYear as it stands at
				// this property's first read, and cached separately.
				if (this._itemHistoryYear1 == null)
				{
					var currentLines = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>((this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear)));
					for (int i = 1; i <= 12; i++)
					{
						int per = i;
						if (currentLines.Where(l => l.HistoryPeriod == per).Count() == 0)
						{
							GetNewHistoryLine(this.HistoryYear, i);
						}
						else
						{
							currentLines.Where(l => l.HistoryPeriod == per).FirstOrDefault().IsDummy = false;
						}
					}
					this._itemHistoryYear1 = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>(this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear).OrderBy(l => l.HistoryPeriod));
				}
				this.SetItemHistoryLineProperties(this._itemHistoryYear1);
				return this._itemHistoryYear1;
			}
		}

		/// <summary>
		/// Gets the item history for the year = 2
		/// </summary>
		public UIItemHistoryLineList ItemHistoryYear2
		{
			get
			{
				// Same construction as ItemHistoryYear0, using HistoryYear at first read, with its
				// own cache.
				if (this._itemHistoryYear2 == null)
				{
					var currentLines = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>((this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear)));
					for (int i = 1; i <= 12; i++)
					{
						int per = i;
						if (currentLines.Where(l => l.HistoryPeriod == per).Count() == 0)
						{
							GetNewHistoryLine(this.HistoryYear, i);
						}
						else
						{
							currentLines.Where(l => l.HistoryPeriod == per).FirstOrDefault().IsDummy = false;
						}
					}
					this._itemHistoryYear2 = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>(this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear).OrderBy(l => l.HistoryPeriod));
				}
				this.SetItemHistoryLineProperties(this._itemHistoryYear2);
				return this._itemHistoryYear2;
			}
		}

		/// <summary>
		/// Gets the item history for the year = 3
		/// </summary>
		public UIItemHistoryLineList ItemHistoryYear3
		{
			get
			{
				// Same construction as ItemHistoryYear0, using HistoryYear at first read, with its
				// own cache.
				if (this._itemHistoryYear3 == null)
				{
					var currentLines = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>((this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear)));
					for (int i = 1; i <= 12; i++)
					{
						int per = i;
						if (currentLines.Where(l => l.HistoryPeriod == per).Count() == 0)
						{
							GetNewHistoryLine(this.HistoryYear, i);
						}
						else
						{
							currentLines.Where(l => l.HistoryPeriod == per).FirstOrDefault().IsDummy = false;
						}
					}
					this._itemHistoryYear3 = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>(this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear).OrderBy(l => l.HistoryPeriod));
				}
				this.SetItemHistoryLineProperties(this._itemHistoryYear3);
				return this._itemHistoryYear3;
			}
		}

		/// <summary>
		/// Gets the item history for the year = 4
		/// </summary>
		public UIItemHistoryLineList ItemHistoryYear4
		{
			get
			{
				// Same construction as ItemHistoryYear0, using HistoryYear at first read, with its
				// own cache.
				if (this._itemHistoryYear4 == null)
				{
					var currentLines = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>((this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear)));
					for (int i = 1; i <= 12; i++)
					{
						int per = i;
						if (currentLines.Where(l => l.HistoryPeriod == per).Count() == 0)
						{
							GetNewHistoryLine(this.HistoryYear, per);
						}
						else
						{
							currentLines.Where(l => l.HistoryPeriod == per).FirstOrDefault().IsDummy = false;
						}
					}
					this._itemHistoryYear4 = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>(this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear).OrderBy(l => l.HistoryPeriod));
				}
				this.SetItemHistoryLineProperties(this._itemHistoryYear4);
				return this._itemHistoryYear4;
			}
		}

		/// <summary>
		/// Gets the item history for the year = 5
		/// </summary>
		public UIItemHistoryLineList ItemHistoryYear5
		{
			get
			{
				// Same construction as ItemHistoryYear0, using HistoryYear at first read, with its
				// own cache.
				if (this._itemHistoryYear5 == null)
				{
					var currentLines = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>((this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear)));
					for (int i = 1; i <= 12; i++)
					{
						int per = i;
						if (currentLines.Where(l => l.HistoryPeriod == per).Count() == 0)
						{
							GetNewHistoryLine(this.HistoryYear, i);
						}
						else
						{
							currentLines.Where(l => l.HistoryPeriod == per).FirstOrDefault().IsDummy = false;
						}
					}
					this._itemHistoryYear5 = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>(this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear).OrderBy(l => l.HistoryPeriod));
				}
				this.SetItemHistoryLineProperties(this._itemHistoryYear5);
				return this._itemHistoryYear5;
			}
		}

		/// <summary>
		/// Gets the item history for the year = 6
		/// </summary>
		public UIItemHistoryLineList ItemHistoryYear6
		{
			get
			{
				// Same construction as ItemHistoryYear0, using HistoryYear at first read, with its
				// own cache.
				if (this._itemHistoryYear6 == null)
				{
					var currentLines = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>((this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear)));
					for (int i = 1; i <= 12; i++)
					{
						int per = i;
						if (currentLines.Where(l => l.HistoryPeriod == per).Count() == 0)
						{
							GetNewHistoryLine(this.HistoryYear, i);
						}
						else
						{
							currentLines.Where(l => l.HistoryPeriod == per).FirstOrDefault().IsDummy = false;
						}
					}
					this._itemHistoryYear6 = this.BuildUIObject<IItemHistoryLine,UIItemHistoryLineList>(this.BusinessObject.HistoryLines.Where(l => l.HistoryYear == this.HistoryYear).OrderBy(l => l.HistoryPeriod));
				}
				this.SetItemHistoryLineProperties(this._itemHistoryYear6);
				return this._itemHistoryYear6;
			}
		}

		private void SetItemHistoryLineProperties(UIItemHistoryLineList historyLines)
		{
			// An empty list is left alone. ToList iterates over a copy while each line's flags are
			// set.
			if (historyLines.Count > 0)
			{
				historyLines.ToList().ForEach(l => l.IsBoughtItem = this.IsBought);
				historyLines.ToList().ForEach(l => l.IsSoldItem = this.IsSold);
			}
		}

		
		/// <summary>
		/// Gets or sets the inventoried item of this item.
		/// </summary>
		public UIInventoriedItem InventoriedItem
		{
			get
			{
				// Rebuilt when the item is inventoried and the wrapper is missing or wraps a part
				// that has since been replaced.
				if (this.BusinessObject.IsInventoried && (this._uiInventoriedItem == null || this._uiInventoriedItem.BusinessObject != this.BusinessObject.InventoriedItem))
				{
					this._uiInventoriedItem = this.BuildUIObject<IInventoriedItem, UIInventoriedItem>(this.BusinessObject.InventoriedItem);

				}
				return this._uiInventoriedItem;
			}
			set
			{
				// A non-inventoried item first gets a new inventoried part and raises IsInventory.
				// A null value then leaves that part in place.
				if (!this.BusinessObject.IsInventoried)
				{
					this.BusinessObject.InventoriedItem = ItemService.GetInventoriedItem();
					this.InvokeUIPropertyChanged("IsInventory");
				}
					
				if (value != null)
				{
					this.BusinessObject.InventoriedItem = value.BusinessObject;
				}

			}
		}

		/// <summary>
		/// Clones the sold item.
		/// </summary>
		public void CloneSellingDetails()
		{
			if (this.BusinessObject.SoldItem != null && this.BusinessObject.SoldItem != null)
			{
				// We should not use UIOject.Clone as this item is only partially built.  ie: we only build the
				// properties that are in use, so instead we create a whole new sold item.
				_clonedSoldItem = this.BuildUIObject<ISoldItem, UISoldItem>(this.BusinessObject.SoldItem);
				// The wrapper gets the same price levels that SoldItem would give it.
				// OnValidationSuccess uses it when IsSold validates.
				_clonedSoldItem.InjectPriceLevel(this._priceLevel);
			}
		}

		/// <summary>
		/// Clones the purchased item.
		/// </summary>
		public void CloneBuyingDetails()
		{
			if (this.BusinessObject.PurchasedItem != null)
			{
				// We should not use UIOject.Clone as this item is only partially built.  ie: we only build the
				// properties that are in use, so instead we create a whole new purchased item.
				_clonedPurchasedItem = this.BuildUIObject<IPurchasedItem, UIPurchasedItem>(this.BusinessObject.PurchasedItem);
			}
		}

		/// <summary>
		/// Clones the inventoried item.
		/// </summary>
		public void CloneInventoryDetails()
		{
			if (this.BusinessObject.InventoriedItem != null)
			{
				// We should not use UIOject.Clone as this item is only partially built.  ie: we only build the
				// properties that are in use, so instead we create a whole new inventoried item.
				_clonedInventoriedItem = this.BuildUIObject<IInventoriedItem, UIInventoriedItem>(this.BusinessObject.InventoriedItem);
			}
		}

		/// <summary>
		/// Gets the sell price Excl. Tax for the item
		/// </summary>
		public decimal SellPriceExTax
		{
			get
			{
				// Both sell price getters share one flag, so the first read of either computes all
				// three amounts.
				if (_sellPriceTaxIsDirty)
				{
					CalcSellPriceAmounts();
					_sellPriceTaxIsDirty = false;
				}
				return _sellPriceExTax;
			}
		}

		/// <summary>
		/// Gets the sell price Incl. Tax for the item
		/// </summary>
		public decimal SellPriceIncTax
		{
			get
			{
				if (_sellPriceTaxIsDirty)
				{
					CalcSellPriceAmounts();
					_sellPriceTaxIsDirty = false;
				}
				return _sellPriceIncTax;
			}
		}

		/// <summary>
		/// Calculates the values of SellPriceIncTax, SellPriceExTax and TaxAmount
		/// </summary>
		private void CalcSellPriceAmounts()
		{

			if (SoldItem != null)
			{
				// A sold item needs a base selling price, since Value is read without a check.
				decimal basePrice = SoldItem.BaseSellingPrice.Value;
				if (SoldItem.SellTaxCode != null)  // there is a tax code
				{
					// IsInclusive means the entered price already contains the tax.
					bool bTaxIsExclusive = ! SoldItem.IsInclusive;

					// The local tax service is created through IServiceCreator and used through
					// the ITaxService interface.
					var taxService = (ITaxService)((IServiceCreator)this.Context).CreateService<ITaxServiceLocal>();
					ITaxTransaction taxTransaction = taxService.CreateTaxTransaction(SoldItem.SellTaxCode.BusinessObject, //the tax code
																					 DateUtility.TodayForClient(),           //Usually today
																					 basePrice,           //Price entered
																					 bTaxIsExclusive,     // Is tax exclusive of the price
																					 true,                //reporting basis is invoice (not used when calcing adding tax over whole region)     
																					 null);  // null should be passed as ForeignCurrencyDetails when calculating taxes for loading side
					// EffectiveTaxAmount gives the tax part of the entered price.
					_sellPriceTaxAmount = taxTransaction.EffectiveTaxAmount.Value;

					if (bTaxIsExclusive)
					{
						// Tax is added on top. For example, 100 with tax 10 gives 110 including
						// tax and 100 excluding.
						_sellPriceIncTax = basePrice + _sellPriceTaxAmount;
						_sellPriceExTax = basePrice;
					}
					else       // Tax is Inclusive
					{
						// The price includes tax. For example, 110 with tax 10 gives 100 excluding
						// tax.
						_sellPriceIncTax = basePrice;
						_sellPriceExTax = basePrice - _sellPriceTaxAmount;
					}
				}
				else    // No Tax Code
				{
					// Without a tax code, both prices equal the base price and the tax is zero.
					_sellPriceExTax = basePrice;
					_sellPriceIncTax = basePrice;
					_sellPriceTaxAmount = Decimal.Zero;
				}
			}
			else
			{
				// Items that are not sold show zero for every amount.
				_sellPriceExTax = Decimal.Zero;
				_sellPriceIncTax = Decimal.Zero;
				_sellPriceTaxAmount = Decimal.Zero;
			}
		}


		protected override void OnValidationSuccess(string propertyName)
		{
			// The property names match the ones the setters raise. Each branch assigns the wrapper
			// prepared by the matching Clone method, but only while the flag is on.
			if (propertyName == "IsSold" && this.BusinessObject.IsSold)
			{
				this.SoldItem = this._clonedSoldItem;
			}

			if (propertyName == "IsBought" && this.BusinessObject.IsPurchased)
			{
				this.PurchasedItem = this._clonedPurchasedItem;
			}

			if (propertyName == "IsInventory" && this.BusinessObject.IsInventoried)
			{
				this.InventoriedItem = this._clonedInventoriedItem;
			}
		}

		protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
		{
			// Keeps the base rules and adds the rules of a custom field value's Value, converted
			// to apply to this type.
			var newRules = new List<IUIBusinessRuleDescriptor>();
			newRules.AddRange(uiRules);

			// custom fields 
			var customFieldValues = new UIItemCustomFieldValueList();
			customFieldValues.SetContext(this.Context);
			customFieldValues.SetValidator(this.ValidationService);
			IEnumerable<IUIBusinessRuleDescriptor> rules1 = customFieldValues.GetObjectRules();

			IEnumerable<IUIBusinessRuleDescriptor> rules2 = UIRuleConversion.ConvertUIRulesToNewType(
				typeof(UIItemCustomFieldValue),
				this.GetType(),
				rules1,
				"Value");
			
			newRules.AddRange(rules2);
			return newRules;
		}

		#region IConvertible Members

		/// <summary>
		/// Only ToType to UIItemLookup is supported. Every other conversion throws
		/// NotSupportedException.
		/// </summary>
		TypeCode IConvertible.GetTypeCode()
		{
			return TypeCode.Object;
		}

		bool IConvertible.ToBoolean(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		byte IConvertible.ToByte(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		char IConvertible.ToChar(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		DateTime IConvertible.ToDateTime(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		decimal IConvertible.ToDecimal(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		double IConvertible.ToDouble(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		short IConvertible.ToInt16(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		int IConvertible.ToInt32(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		long IConvertible.ToInt64(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		sbyte IConvertible.ToSByte(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		float IConvertible.ToSingle(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		string IConvertible.ToString(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		object IConvertible.ToType(Type conversionType, IFormatProvider provider)
		{
			// Returns the item's lookup wrapper, which is null when no lookup service is
			// available.
			if (conversionType == typeof(UIItemLookup))
			{
				return GetUIEntityFromLookup();
			}
			throw new NotSupportedException();
		}

		ushort IConvertible.ToUInt16(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		uint IConvertible.ToUInt32(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		ulong IConvertible.ToUInt64(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region Domain Object Lookup

		public UIItemLookup GetUIEntityFromLookup()
		{
			// Built once from the lookup service by the business object's Id. When the service is
			// null, nothing is cached, so a later call tries again.
			if (this.domainObject == null)
			{
				var uiLookupService = LookupService();
				if(uiLookupService == null)
					return null;
				this.domainObject = new UIItemLookup(uiLookupService.GetItemLookupById(this.BusinessObject.Id));
			}

			return this.domainObject;
		}

		#endregion		
	}
}
