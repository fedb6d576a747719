/*
 * Wraps an item lookup row for pickers and grids. It exposes the row's flags and account ids and
 * resolves purchased, sold and price-matrix data from the context's cached lookup sets. The full
 * UIItem is built on demand and cached, and the IConvertible implementation returns it for
 * conversion to UIItem and rejects every other target. When a lookup set lacks this item, the sets
 * in CachedSetTypes are refreshed and the search is retried once, with a UI exception if it still
 * misses. Unit prices come from the base selling price or a price-matrix line, chosen by price
 * level and quantity.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Library.API.Framework;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	public class UIItemLookup : UIObject<IItemLookup>, IDomainObjectLookup, IConvertible
	{
		/// <summary>
		/// Cached full entity shared by GetUIEntityFromLookup and GetUIEntityFromEntity; whichever
		/// of them runs first decides which instance is kept.
		/// </summary>
		UIItem domainObject = null;
		/// <summary>
		/// The lookup sets refreshed by RefreshLookups, which are the purchased, sold and
		/// price-matrix sets this class reads.
		/// </summary>
		private static readonly SetType[] CachedSetTypes = { SetType.PurchasedItemLookup, SetType.SoldItemLookup, SetType.SoldItemPriceMatrixLineLookup };
		public UIItemLookup(IItemLookup itemLookup)
			: base(itemLookup)
		{
		}

		public override int? GetIdentity()
		{
			return Id;
		}

		public int Id
		{
			get
			{
				return BusinessObject.Id;
			}
		}

		public IUIEntity GetUIEntityFromLookup()
		{
			if (this.domainObject == null)
			{
				// On the first call the entity is loaded by Id through the item service; later
				// calls return the cached instance.
				this.domainObject = this.BuildUIObject<IIntItemService, IItem, UIItem>(Id);
			}
			return domainObject;
		}

		public IUIEntity GetUIEntityFromEntity(IItem item)
		{
			// The passed item is used only when nothing is cached yet; otherwise it is ignored and
			// the cached entity is returned.
			return domainObject ?? (domainObject = this.BuildUIObject<IItem, UIItem>(item));
		}

		public string ItemNumber
		{
			get { return BusinessObject.ItemNumber; }
		}

		public string ItemName
		{
			get { return BusinessObject.ItemName; }
		}

		public string ItemDescription
		{
			get { return BusinessObject.ItemDescription; }
		}

		public bool IsInactive
		{
			get { return BusinessObject.IsInactive; }
		}

		public bool IsPurchased
		{
			get { return BusinessObject.IsPurchased; }
		}

		public bool IsSold
		{
			get { return BusinessObject.IsSold; }
		}

		public bool IsInventoried
		{
			get { return BusinessObject.IsInventoried; }
		}

		public double OnHand
		{
			get { return BusinessObject.OnHand; }
		}

		public int? IncomeAccountId
		{
			get { return BusinessObject.IncomeAccountId; }
		}

		public bool Selected { get; set; }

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
			// UIItem is the only supported target, which lets general conversion code such as
			// Convert.ChangeType turn the lookup into its full entity.
			if (conversionType == typeof(UIItem))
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

		public int? BuyAcctId
		{
			get
			{
				// Inventoried and sold gives the cost-of-sales account. Purchased and not
				// inventoried gives the expense account. Purchased, inventoried and not sold falls
				// through to null.
				if (BusinessObject.IsInventoried && BusinessObject.IsSold)
				{
					return BusinessObject.CostOfSalesAccountId;
				}
				else if (BusinessObject.IsPurchased && ((BusinessObject.IsInventoried == false) || (BusinessObject.IsSold == true)))
				{
					return BusinessObject.ExpenseAccountId;
				}

				return null;
			}
		}

		public int? InventoryAccountId
		{
			get { return BusinessObject.AssetAccountId; }
		}

		public string SalesPurchaseDescription
		{
			get { return BusinessObject.UseDescription ? BusinessObject.ItemDescription : BusinessObject.ItemName; }
		}

		public int? PurchaseAccountId
		{
			get
			{
				// The asset account takes priority, so an inventoried item with an asset account
				// returns it before the cost-of-sales and expense rules are checked.
				if (BusinessObject.AssetAccountId != null)
				{
					return BusinessObject.AssetAccountId;
				}
				else if (IsInventoried && IsSold)
				{
					return BusinessObject.CostOfSalesAccountId;
				}
				else if (IsPurchased && ((IsInventoried == false) || (IsSold == true)))
				{
					return BusinessObject.ExpenseAccountId;
				}
				return null;
			}
		}

		public IPurchasedItemLookup GetPurchasedItemLookup(int itemId)
		{
			// Items that are not purchased return null without touching the cache. Note that the
			// itemId argument, not this lookup's Id, is what gets searched.
			if (!BusinessObject.IsPurchased)
				return null;

			IEnumerable<IPurchasedItemLookup> purchasedItems;
			if (Context.TryGetLookupData<IPurchasedItemLookup>(out purchasedItems) == false)
			{
				throw new HuxleyUIException(UIExceptionCode.LookupCriticalException);
			}
			var result = purchasedItems.FirstOrDefault(l => l.ItemId == itemId);

			// A miss refreshes the cached sets and retries once; a second miss throws instead of
			// returning null.
			if (result == null)
			{
				RefreshLookups();
				if (Context.TryGetLookupData<IPurchasedItemLookup>(out purchasedItems) == false)
				{
					throw new HuxleyUIException(UIExceptionCode.LookupCriticalException);
				}
				result = purchasedItems.FirstOrDefault(l => l.ItemId == itemId);
				if (result == null)
				{
					throw new HuxleyUIException(UIExceptionCode.LookupCriticalException);
				}
			}

			return result;
		}

		protected void RefreshLookups()
		{
			//AR-44354: only refresh required lookups in order to improve performance.
			Context.RefreshCache(CachedSetTypes);
		}

		ISoldItemLookup _soldItem = null;
		public ISoldItemLookup SoldItem
		{
			get
			{
				if (BusinessObject.IsSold == false)
					return null;

				// The row is fetched again when nothing is cached or the cached row belongs to a
				// different item id. Each fresh fetch also clears the price-matrix cache so it is
				// rebuilt for the new sold item.
				if ((_soldItem == null) || (_soldItem.ItemId != this.Id))
				{
					IEnumerable<ISoldItemLookup> soldItems;
					// If the sold lookup set is unavailable, this returns null, whereas a missing
					// row after a refresh throws.
					if (Context.TryGetLookupData<ISoldItemLookup>(out soldItems) == false)
						return null;
					_soldItem = soldItems.FirstOrDefault(c => c.ItemId == this.Id);

					//retrieve from lookups 
					_soldItemPriceMatrixLineLookups = null;

					if (_soldItem == null)
					{
						RefreshLookups();
						if (Context.TryGetLookupData<ISoldItemLookup>(out soldItems) == false)
						{
							throw new HuxleyUIException(UIExceptionCode.LookupCriticalException);
						}
						_soldItem = soldItems.FirstOrDefault(c => c.ItemId == this.Id);
						if (_soldItem == null)
						{
							throw new HuxleyUIException(UIExceptionCode.LookupCriticalException);
						}
					}
				}

				return _soldItem;
			}
		}

		IEnumerable<ISoldItemPriceMatrixLineLookup> _soldItemPriceMatrixLineLookups = null;
		public IEnumerable<ISoldItemPriceMatrixLineLookup> SoldItemPriceMatrixLineLookups
		{
			get
			{
				if (SoldItem == null)
					return null;

				if (_soldItemPriceMatrixLineLookups == null)
				{
					// The lines are filtered to this sold item and stored as a list, so later
					// reads skip the query until SoldItem fetches a new row.
					if (Context.TryGetLookupData<ISoldItemPriceMatrixLineLookup>(out _soldItemPriceMatrixLineLookups) == false)
						return null;

					//retrieve from lookups 
					_soldItemPriceMatrixLineLookups = _soldItemPriceMatrixLineLookups.Where(c => c.SoldItemId == SoldItem.Id).ToList();
				}

				return _soldItemPriceMatrixLineLookups;
			}
		}

		public void GetItemUnitPrice(int? priceLevelId, double soldQuantity, out decimal? price, out decimal? taxBasicPrice)
		{
			// Both outputs start at zero, so an unsold item or a missing price matrix gives 0 for
			// both rather than null.
			decimal value = 0;

			price = value;
			taxBasicPrice = value;

			if (SoldItem == null)
				return;

			if (SoldItemPriceMatrixLineLookups != null)
			{
				price = GetSoldItemPrice(priceLevelId, soldQuantity);

				// Tax-inclusive items also get a price at the tax-basis price level; for other
				// items, taxBasicPrice stays 0.
				if (SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.TaxInclusive)
				{
					taxBasicPrice = GetSoldItemPrice(SoldItem.TaxBasisPriceLevelId, soldQuantity);
				}
			}
		}

		public decimal GetSoldItemPrice(int? priceLevelId, double soldQuantity)
		{
			// A null or zero price level means the base selling price is used, or 0 if there is
			// none.
			if ((priceLevelId == null) || (priceLevelId == 0))
			{
				if ((SoldItem == null) || (SoldItem.BaseSellingPrice.HasValue == false))
					return 0;
				return SoldItem.BaseSellingPrice.Value;
			}
			else
			{
				if ((SoldItem == null) || (SoldItemPriceMatrixLineLookups == null))
					return 0;

				// Groups the lines by break quantity and takes the largest break strictly below
				// the sold quantity; if the sold quantity is zero or less, only break 0 qualifies.
				// With breaks 0, 10 and 50, selling 10 picks break 0 because 10 < 10 is false,
				// while selling 11 picks break 10.
				var minPriceLevelGroupedByQty = SoldItemPriceMatrixLineLookups
						.GroupBy(i => i.Quantity)
						.OrderByDescending(s => s.Key)
						.FirstOrDefault(s => soldQuantity > 0 ? s.Key < soldQuantity : (int) s.Key == 0);

				// Returns 0 when no break qualifies; the next step also returns 0 when the chosen
				// break has no line for this price level.
				if (minPriceLevelGroupedByQty == null)
					return 0;

				var priceMatrixLine = minPriceLevelGroupedByQty.FirstOrDefault(c => c.PriceLevelId == priceLevelId);
				if (priceMatrixLine == null)
					return 0;

				return priceMatrixLine.PriceForQuantity;
			}
		}
	}
}
