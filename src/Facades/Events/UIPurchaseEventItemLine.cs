/*
 * Wraps one item line of a purchase event for the UI. It keeps the line's unit count, unit price,
 * percent discount and amount consistent in local currency and, when the parent purchase has a
 * foreign currency, in foreign currency as well. The business object holds each unit price in two
 * forms, tax-exclusive and tax-inclusive, and UnitAmount and UnitAmountForeign read and write
 * whichever form matches IsTaxExclusive. Setters for count, price, discount and totals recompute
 * each other, and the inherited tax hooks call back into UpdateUnitAmount or fill the other price
 * form so both stay aligned. Choosing an Item fills in location, discount, description, account,
 * tax code and a default price from the item and supplier lookups, and foreign values become local
 * by dividing by the parent's exchange rate.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using VALNEVIK.Huxley.API.Configuration;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Events;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
    using VALNEVIK.Huxley.UI.Model.Facades.Locations;
    using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.Utilities.Reflection;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Typed UI facade over IPurchaseEventItemLine. Amount, AmountForeign, TaxAmount,
    /// IsTaxExclusive, Context and the parent purchase come from the inherited financial line.
    /// </summary>
    public class UIPurchaseEventItemLine : UIPurchaseEventFinancialLine, IUIEntity<IPurchaseEventItemLine>, IUIPurchaseItemLine
    {
        /// <summary>
        /// Filled lazily by TaxService. It stays null while no Context is set, so the tax helpers
        /// below can be handed null in that state.
        /// </summary>
        private ITaxServiceLocal _taxService;
        /// <summary>
        /// Quantity already received on the source purchase, set only through
        /// SetupItemsCountAndReceivedFromPurchases and exposed read-only.
        /// </summary>
        private decimal _unitReceivedFromPurchases;
        /// <summary>
        /// Quantity on the source purchase. The UnitCount setter uses it to compute UnitBackOrder,
        /// and a value of 0 disables that computation.
        /// </summary>
        private decimal _unitCountFromPurchases;
        /// <summary>
        /// Cached company preference. Null means it has not been read yet; see UseInventoryPrice.
        /// </summary>
        private bool? _useInventoryPrice;
        /// <summary>
        /// Cached lookup behind Item. InjectUIItem can set it without running the defaults in the
        /// Item setter.
        /// </summary>
        private UIItemLookup _uiItemLookup;
        /// <summary>
        /// Backing value for UnitBackOrder, kept only on this facade and not on the business
        /// object.
        /// </summary>
        private decimal _unitBackOrder;
        private UILocationLookup _location;

        public UIPurchaseEventItemLine()
        {
        }

        public UIPurchaseEventItemLine(IPurchaseEventItemLine purchaseEventLine)
            : base(purchaseEventLine)
        {
        }

        /// <summary>
        /// Creates the service from Context on first use. While Context is null it returns null
        /// without caching anything, so a later call tries again.
        /// </summary>
        private ITaxServiceLocal TaxService
        {
            get
            {
                if (_taxService == null && Context != null)
                {
                    _taxService = Context.CreateService<ITaxServiceLocal>(false);
                }

                return _taxService;
            }
        }

        /// <summary>
        /// A line counts as foreign exactly when its parent purchase has a ForeignCurrencyId, and
        /// every foreign branch in this class tests this.
        /// </summary>
        public bool IsForeignPurchase
        {
            get
            {
                return _parentPurchase.ForeignCurrencyId.HasValue;
            }
        }

        /// <summary>
        /// Falls back to 1 when the parent has no rate, so conversions still have a divisor. For
        /// example, a foreign unit price of 50 at rate 1.25 becomes 40 locally.
        /// </summary>
        public decimal ParentExchangeRate
        {
            get
            {
                return _parentPurchase.CurrencyExchangeRate.GetValueOrDefault(1);
            }
        }

        /// <summary>
        /// Re-derives the stored unit prices after the amount or tax has changed. A zero displayed
        /// price with a nonzero count is first rebuilt from amount, count and discount through
        /// CalcUnitPrice. In inclusive mode the exclusive price on the business object is then
        /// recomputed. In exclusive mode the inclusive prices are cleared, so PreIsTaxExclusiveSet
        /// rebuilds them on the next switch.
        /// </summary>
        private void UpdateUnitAmount()
        {
            // UnitAmount reads the form that matches the current tax mode, so this backfill writes
            // the same form it tested.
            if (UnitAmount == 0m && UnitCount != 0m)
            {
                if (IsForeignPurchase)
                {
                    UnitAmountForeign = PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, AmountForeign, BusinessObject.PercentDiscount);
                }
                else
                {
                    UnitAmount = PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, Amount, BusinessObject.PercentDiscount);
                }
            }

            if (!IsTaxExclusive)
            {
                // With a count and a discount other than 100 percent, the exclusive price can be
                // recovered from the amount. At exactly 100 percent the amount carries no price.
                if (BusinessObject.UnitCount != 0 && BusinessObject.PercentDiscount != 100)
                {
                    if (IsForeignPurchase)
                    {
                        BusinessObject.UnitAmountForeign = PurchaseItemLineUtilities.CalcUnitPrice(BusinessObject.UnitCount, BusinessObject.AmountForeign.GetValueOrDefault(), BusinessObject.PercentDiscount);
                        // Local price is the foreign price divided by the rate, rounded to six
                        // places with midpoints away from zero. For example, 12.5 at rate 2 gives
                        // 6.25.
                        BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate), 6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmount.Value = PurchaseItemLineUtilities.CalcUnitPrice(BusinessObject.UnitCount, BusinessObject.Amount.Value, BusinessObject.PercentDiscount);
                    }
                }

                // With no count the amount cannot yield a price, so the exclusive price is taken
                // from the displayed inclusive price minus its unit tax.
                if (BusinessObject.UnitCount == 0)
                {
                    // A line with neither amount nor price has its exclusive prices set to zero,
                    // so no tax is computed on an empty line.
                    if (Amount == 0 && UnitAmount == 0)
                    {
                        BusinessObject.UnitAmount.Value = 0;
                        if (IsForeignPurchase)
                        {
                            BusinessObject.UnitAmountForeign = 0;
                        }
                    }
                    else
                    {
                        if (IsForeignPurchase)
                        {
                            BusinessObject.UnitAmountForeign = decimal.Round(UnitAmountForeign.GetValueOrDefault(0) - PurchaseItemLineUtilities.GetUnitTaxAmount(UnitAmountForeign.GetValueOrDefault(0), IsTaxExclusive, TaxCode, TaxService), 6);
                            BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate), 6);
                        }
                        else
                        {
                            BusinessObject.UnitAmount.Value = decimal.Round(UnitAmount - PurchaseItemLineUtilities.GetUnitTaxAmount(UnitAmount, IsTaxExclusive, TaxCode, TaxService), 6);
                        }
                    }
                }
            }
            else
            {
                // Exclusive mode drops the inclusive prices. PreIsTaxExclusiveSet fills them again
                // only when they have no value.
                BusinessObject.UnitAmountInclusive = null;
                BusinessObject.UnitAmountInclusiveForeign = null;
            }
        }

        /// <summary>
        /// Unit prices are re-synced after the base recomputes the taxable amount, so they follow
        /// the new amount.
        /// </summary>
        public override void CalculateTaxableAmount()
        {
            base.CalculateTaxableAmount();
            UpdateUnitAmount();
        }

        /// <summary>
        /// Same re-sync after the base recomputes tax for the given code, because inclusive and
        /// exclusive prices differ by that tax.
        /// </summary>
        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            base.CalculateTaxAmount(taxCode);
            UpdateUnitAmount();
        }

        /// <summary>
        /// Runs before the tax mode flips, so the price form about to be displayed already holds a
        /// value. Going inclusive fills UnitAmountInclusive only when it is empty. Going exclusive
        /// recomputes the exclusive price only for a zero count, because UpdateUnitAmount covers
        /// counted lines. The base hook runs last.
        /// </summary>
        protected override void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
            if (!changeIsExlusiveTo)
            {
                if (!BusinessObject.UnitAmountInclusive.HasValue)
                {
                    // Counted lines spread amount plus tax over the count and discount to get the
                    // inclusive unit price.
                    if (BusinessObject.UnitCount != 0 && BusinessObject.PercentDiscount != 100)
                    {
                        if (IsForeignPurchase)
                        {
                            BusinessObject.UnitAmountInclusiveForeign = PurchaseItemLineUtilities.CalcUnitPrice(BusinessObject.UnitCount, BusinessObject.AmountForeign.GetValueOrDefault() + TaxAmountForeign, BusinessObject.PercentDiscount);
                            // The local inclusive price follows from the foreign one through the
                            // parent's exchange rate.
                            BusinessObject.UnitAmountInclusive = (BusinessObject.UnitAmountInclusiveForeign / ParentExchangeRate);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive = PurchaseItemLineUtilities.CalcUnitPrice(BusinessObject.UnitCount, BusinessObject.Amount.Value + TaxAmount, BusinessObject.PercentDiscount);
                        }
                    }
                    else
                    {
                        // With no count or a full discount, the inclusive price is the exclusive
                        // unit price plus its unit tax, rounded to six places.
                        if (IsForeignPurchase)
                        {
                            BusinessObject.UnitAmountInclusiveForeign = decimal.Round(BusinessObject.UnitAmountForeign.GetValueOrDefault() + PurchaseItemLineUtilities.GetUnitTaxAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault(), IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
                            BusinessObject.UnitAmountInclusive = decimal.Round(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive = decimal.Round(BusinessObject.UnitAmount.Value + PurchaseItemLineUtilities.GetUnitTaxAmount(BusinessObject.UnitAmount.Value, IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
                        }
                    }
                }
            }
            else
            {
                // Only zero-count lines need this. The exclusive price is the inclusive price
                // minus its unit tax, then converted to local for foreign purchases.
                if (UnitCount == 0m)
                {
                    if (IsForeignPurchase)
                    {
                        BusinessObject.UnitAmountForeign = decimal.Round(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0) - PurchaseItemLineUtilities.GetUnitTaxAmount(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0), IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
                        BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate), 6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) - PurchaseItemLineUtilities.GetUnitTaxAmount(BusinessObject.UnitAmountInclusive.GetValueOrDefault(0), IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
                    }
                }
            }

            base.PreIsTaxExclusiveSet(changeIsExlusiveTo);
        }

        /// <summary>
        /// Typed view of the base business object. The as-cast yields null when the base holds
        /// something other than an IPurchaseEventItemLine.
        /// </summary>
        public new IPurchaseEventItemLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IPurchaseEventItemLine;
            }
        }

        public void SetupItemLine()
        {
            // Nothing to do here
        }

        /// <summary>
        /// Stores the purchased and received quantities of the source purchase. Set these before
        /// UnitCount changes so the back-order calculation sees them.
        /// </summary>
        public void SetupItemsCountAndReceivedFromPurchases(decimal unitCountFromPurchases, decimal unitReceivedFromPurchases)
        {
            _unitReceivedFromPurchases = unitReceivedFromPurchases;
            _unitCountFromPurchases = unitCountFromPurchases;
        }

        public void InjectBusinessObject(IPurchaseEventItemLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Reading the count also copies it into UnitReceived, so the many internal reads of
        /// UnitCount in this class update that property.
        /// </summary>
        public decimal UnitCount
        {
            get
            {
                UnitReceived = BusinessObject.UnitCount;
                return BusinessObject.UnitCount;
            }

            set
            {
                if (BusinessObject.UnitCount != value)
                {
                    BusinessObject.UnitCount = value;

                    // The amount is rebuilt in the purchase's currency as count times unit price
                    // times the undiscounted share. For example, 4 units at 25 with a 10 percent
                    // discount give 4 * 25 * 0.9 = 90.
                    if (IsForeignPurchase)
                    {
                        AmountForeign = value * UnitAmountForeign.GetValueOrDefault() * (1 - BusinessObject.PercentDiscount / 100);
                    }
                    else
                    {
                        Amount = value * UnitAmount * (1 - BusinessObject.PercentDiscount / 100);
                    }

                    UnitReceived = value;
                    // Back order is the shortfall against the purchased count, so 10 purchased and
                    // 6 entered gives 4. With no shortfall or no purchased count, UnitBackOrder
                    // keeps its earlier value.
                    if (_unitCountFromPurchases != 0 && (_unitCountFromPurchases - value) > 0)
                    {
                        UnitBackOrder = _unitCountFromPurchases - value;
                    }
                }
            }
        }

        /// <summary>
        /// Both the getter and the setter of UnitCount overwrite this, so a value set directly
        /// lasts only until UnitCount is next read.
        /// </summary>
        public decimal UnitReceived { get; set; }

        /// <summary>
        /// The attributes link this pass-through override to the TaxCode and Component properties
        /// of UITaxTransaction.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public override UITaxCode TaxCode
        {
            get
            {
                return base.TaxCode;
            }

            set
            {
                base.TaxCode = value;
            }
        }

        /// <summary>
        /// Pass-through override whose only addition is the mapping to the business object's
        /// Amount.
        /// </summary>
        [BusinessEntityPropertyMapping("Amount")]
        public override decimal Amount
        {
            get
            {
                return base.Amount;
            }

            set
            {
                base.Amount = value;
            }
        }

        /// <summary>
        /// Returns the local unit price in the current tax mode. In inclusive mode it returns 0
        /// when no inclusive price is stored.
        /// </summary>
        public decimal UnitAmount
        {
            get
            {
                if (IsTaxExclusive)
                {
                    return BusinessObject.UnitAmount.Value;
                }

                return BusinessObject.UnitAmountInclusive.GetValueOrDefault(0);
            }

            set
            {
                // Equal values are ignored, which is why the Item setter zeroes the price before
                // assigning a looked-up one.
                if (UnitAmount != value)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmount.Value = value;
                        // Clearing the inclusive price lets PreIsTaxExclusiveSet derive a fresh
                        // one from this value when the line next turns inclusive.
                        BusinessObject.UnitAmountInclusive = null;
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = value;
                    }

                    // The amount follows the new price using the same count-and-discount formula
                    // as the UnitCount setter.
                    Amount = UnitCount * value * (1 - BusinessObject.PercentDiscount / 100);

                    // A zero count gives a zero amount, so the other price form is derived in
                    // UpdateUnitAmount by subtracting tax instead of from the amount.
                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Foreign counterpart of UnitAmount. In exclusive mode it can return null, while in
        /// inclusive mode a missing value reads as 0.
        /// </summary>
        public decimal? UnitAmountForeign
        {
            get
            {
                if (IsTaxExclusive)
                {
                    return BusinessObject.UnitAmountForeign;
                }

                return BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0);
            }

            set
            {
                if (UnitAmountForeign != value)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmountForeign = value;
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusiveForeign = value;
                    }

                    // A purchase without a foreign currency keeps no foreign prices, so the values
                    // just written are cleared again.
                    if (!ParentPurchase.ForeignCurrencyId.HasValue)
                    {
                        BusinessObject.UnitAmountForeign = null;
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }

                    // The local price is updated from the foreign one before AmountForeign is
                    // recomputed from the value passed in.
                    CalculateUnitAmountFromUnitAmountForeign();
                    AmountForeign = UnitCount * value.GetValueOrDefault() * (1 - BusinessObject.PercentDiscount / 100);

                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Converts the foreign price in the current tax mode to local by dividing by the rate,
        /// rounded to six places away from zero, and does nothing for a local purchase. It raises a
        /// UnitAmount notification because the value is written straight to the business object.
        /// </summary>
        public void CalculateUnitAmountFromUnitAmountForeign()
        {
            if (!IsForeignPurchase)
            {
                return;
            }

            if (IsTaxExclusive)
            {
                BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate), 6, MidpointRounding.AwayFromZero);
                BusinessObject.UnitAmountInclusive = null;
            }
            else
            {
                BusinessObject.UnitAmountInclusive = decimal.Round((BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate), 6, MidpointRounding.AwayFromZero);
            }

            InvokeUIPropertyChanged("UnitAmount");
        }

        /// <summary>
        /// Tax is based on Amount, which already reflects the discount.
        /// </summary>
        protected override decimal GetTaxBasisAmount()
        {
            return Amount;
        }

        public decimal PercentDiscount
        {
            get
            {
                // Display rounds to two places while the stored discount keeps full precision. A
                // discount derived in ItemTotal as 33.3333 percent shows as 33.33.
                return decimal.Round(BusinessObject.PercentDiscount, 2);
            }

            set
            {
                // A new discount rebuilds the amount in the purchase's currency from count, unit
                // price and that discount.
                if (BusinessObject.PercentDiscount != value)
                {
                    BusinessObject.PercentDiscount = value;

                    if (IsForeignPurchase)
                    {
                        AmountForeign = UnitCount * (UnitAmountForeign.GetValueOrDefault(0)) * (1 - value / 100);
                    }
                    else
                    {
                        Amount = UnitCount * (UnitAmount) * (1 - value / 100);
                    }
                }
            }
        }

        public int LineNumber
        {
            get
            {
                return BusinessObject.PurchaseEventItemLineLineNumber;
            }

            set
            {
                BusinessObject.PurchaseEventItemLineLineNumber = value;
            }
        }

        public decimal UnitReceivedFromPurchases
        {
            get
            {
                return _unitReceivedFromPurchases;
            }
        }

        /// <summary>
        /// Reads the company preference once a Context with preferences exists and caches it. Until
        /// then it returns false without caching, so later calls read it again.
        /// </summary>
        private bool UseInventoryPrice
        {
            get
            {
                if (!_useInventoryPrice.HasValue && this.Context != null && this.Context.CompanyPreferences != null)
                {
                    _useInventoryPrice = this.Context.CompanyPreferences.UseInventoryPrice;
                }

                if (!_useInventoryPrice.HasValue)
                {
                    return false;
                }

                return _useInventoryPrice.Value;
            }
        }

        /// <summary>
        /// Sets the cached item lookup directly, skipping the location, price, tax and discount
        /// defaults that the Item setter applies.
        /// </summary>
        public void InjectUIItem(VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.UIItem item)
        {
            _uiItemLookup = this.BuildLookup<UIItemLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.IItemLookup>(item.Id);
        }

        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemLookup Item
        {
            get
            {
                // Builds the lookup from the stored ItemId on first read and reuses it afterward.
                return _uiItemLookup ?? (_uiItemLookup = this.BuildLookup<UIItemLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.IItemLookup>(BusinessObject.ItemId));
            }

            // A new item whose id differs from the stored ItemId gets its defaults applied in
            // order: location, supplier discount, ItemId, location lookup, description, account,
            // tax code and, last, a default price. Assigning the same item only replaces the
            // cached lookup. Null clears the item, price, discount and tax code.
            set
            {
                _uiItemLookup = value;

                if (value != null)
                {
                    if (BusinessObject.ItemId != value.Id)
                    {
                        IPurchasedItemLookup purchasedItemLookup = _uiItemLookup.GetPurchasedItemLookup(value.Id);

                        if (_uiItemLookup.IsInventoried)
                        {
                            // Inventoried items get a receive location, which is the item's
                            // default in a multi-location context and the context default
                            // otherwise. Other items carry no location.
                            BusinessObject.LocationId = this.Context.IsMultiLocation ? _uiItemLookup.BusinessObject.DefaultReceiveLocationId : this.ParentContext.GetDefaultLocationId();
                        }
                        else
                        {
                            BusinessObject.LocationId = null;
                        }

                        ISupplierBuyingDetailsLookup supplierBuyingDetailsLookup = ParentPurchase != null ? ParentPurchase.SupplierBuyingDetails : null;
                        // Uses the supplier's volume discount, or 0 without supplier buying
                        // details. It goes through PercentDiscount, so the amount is recomputed.
                        PercentDiscount = supplierBuyingDetailsLookup == null ? 0 : Convert.ToDecimal(supplierBuyingDetailsLookup.VolumeDiscount.GetValueOrDefault());

                        BusinessObject.ItemId = value.Id;

                        // Keeps the Location lookup matching the LocationId chosen above, and
                        // rebuilds it only when the id changed.
                        if (BusinessObject.LocationId == null)
                        {
                            Location = null;
                        }
                        else if (Location == null || Location.Id != BusinessObject.LocationId)
                        {
                            Location = this.BuildLookup<UILocationLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.ILocationLookup>(BusinessObject.LocationId);
                        }

                        if (!HasPreFillDescription)
                        {
                            DefaultDescription = _uiItemLookup.SalesPurchaseDescription;
                        }

                        BusinessObject.AccountId = _uiItemLookup.PurchaseAccountId;

                        // Outside Australia the looked-up price is written as-is. An Australian
                        // inclusive line first gets tax added through GetInclusiveUnitAmount.
                        bool taxSetByComponent = Context.ComplianceRegion != ComplianceRegion.Australia;

                        // Unless a tax code was prefilled, the supplier's tax code takes
                        // precedence over the item's buy tax code.
                        if (!HasPreFillTaxCode)
                        {
                            /// set/replace cached item on ui item line
                            this.TaxCode = _parentPurchase.SupplierTaxCode ?? this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(purchasedItemLookup.BuyTaxCodeId);
                        }

                        // Amounts prefilled from the API are kept, and the setter stops before any
                        // price is written.
                        if (HasPreFillAmount && IsPrefillFromAPI)
                        {
                            return;
                        }

                        HasPreFillAmount = false;

                        // Zeroing first makes the later price assignment count as a change,
                        // because the price setters ignore equal values.
                        if (IsForeignPurchase)
                        {
                            UnitAmountForeign = 0m;
                        }
                        else
                        {
                            UnitAmount = 0m;
                        }

                        // Outside Australia an exclusive line switches briefly to inclusive, so
                        // the looked-up price is stored as the inclusive price before exclusive
                        // mode is restored.
                        if (IsTaxExclusive && taxSetByComponent)
                        {
                            IsTaxExclusive = false;

                            if (IsForeignPurchase)
                            {
                                var unitPrice = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchasedItemLookup.StandardCost, purchasedItemLookup.LastPurchasedPrice);
                                this.UnitAmountForeign = unitPrice;
                                // The local inclusive price is written directly as the foreign
                                // price divided by the exchange rate.
                                this.BusinessObject.UnitAmountInclusive = unitPrice / ParentExchangeRate;
                            }
                            else
                            {
                                this.UnitAmount = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchasedItemLookup.StandardCost, purchasedItemLookup.LastPurchasedPrice);
                            }

                            IsTaxExclusive = true;
                        }
                        else
                        {
                            var unitPrice = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchasedItemLookup.StandardCost, purchasedItemLookup.LastPurchasedPrice);

                            if (IsForeignPurchase)
                            {
                                // The foreign price is set first, and the matching local form is
                                // then written as that price divided by the rate.
                                decimal unitPriceAmount = IsTaxExclusive || taxSetByComponent ? unitPrice : PurchaseItemLineUtilities.GetInclusiveUnitAmount(unitPrice, TaxCode, TaxService);
                                UnitAmountForeign = unitPriceAmount;

                                if (IsTaxExclusive)
                                {
                                    BusinessObject.UnitAmount.Value = unitPriceAmount / ParentExchangeRate;
                                    BusinessObject.UnitAmountInclusive = null;
                                }
                                else
                                {
                                    BusinessObject.UnitAmountInclusive = unitPriceAmount / ParentExchangeRate;
                                }
                            }
                            else
                            {
                                UnitAmount = IsTaxExclusive || taxSetByComponent ? unitPrice : PurchaseItemLineUtilities.GetInclusiveUnitAmount(unitPrice, TaxCode, TaxService);
                            }
                        }
                    }
                }
                else
                {
                    // Clearing the item resets the price in the purchase's currency, the discount
                    // and the tax code.
                    BusinessObject.ItemId = null;

                    if (IsForeignPurchase)
                    {
                        UnitAmountForeign = decimal.Zero;
                    }
                    else
                    {
                        UnitAmount = decimal.Zero;
                    }

                    PercentDiscount = 0;
                    TaxCode = null;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no item lookup is available.
        /// </summary>
        public string ItemDescription
        {
            get
            {
                if (Item != null)
                {
                    return Item.ItemDescription;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Setting the total keeps the unit price and count and solves for the discount instead.
        /// </summary>
        [BusinessEntityPropertyMapping("TotalAmount")]
        public decimal ItemTotal
        {
            get
            {
                return Amount;
            }

            set
            {
                // The count's sign is flipped to match the total. For example, a count of 2 with a
                // total of -40 becomes -2 through the UnitCount setter.
                if ((UnitCount > 0m && value < 0m) || (UnitCount < 0m && value > 0m))
                {
                    UnitCount = -UnitCount;
                }

                // Discount is the share of count times price that the total removes. For example,
                // 5 units at 20 with a total of 85 give (100 - 85) / 100 * 100 = 15 percent.
                if (UnitCount != 0 && UnitAmount != decimal.Zero)
                {
                    decimal calculatedAmount = UnitCount * UnitAmount;
                    // Written to the business object so the PercentDiscount setter does not
                    // recompute Amount, which is set from the value below.
                    BusinessObject.PercentDiscount = (calculatedAmount - value) / calculatedAmount * 100;
                }
                else
                {
                    // With no count or price the discount resets to 0, and the amount recomputed
                    // by that setter is then overwritten with the value.
                    PercentDiscount = decimal.Zero;
                }

                Amount = value;
            }
        }

        /// <summary>
        /// Foreign counterpart of ItemTotal, solving the discount against count times the foreign
        /// unit price.
        /// </summary>
        [BusinessEntityPropertyMapping("TotalAmountForeign")]
        public decimal ItemTotalForeign
        {
            get
            {
                return AmountForeign;
            }

            set
            {
                if ((UnitCount > 0m && value < 0m) || (UnitCount < 0m && value > 0m))
                {
                    UnitCount = -UnitCount;
                }

                // Proceeds when count and local price are nonzero. If count times the foreign
                // price is still zero, it returns without changing the discount or AmountForeign,
                // which also avoids dividing by zero.
                if (UnitCount != 0 && UnitAmount != decimal.Zero)
                {
                    decimal calculatedAmountForeign = UnitCount * UnitAmountForeign.GetValueOrDefault();

                    if (calculatedAmountForeign == 0)
                    {
                        return;
                    }

                    BusinessObject.PercentDiscount = (calculatedAmountForeign - value) / calculatedAmountForeign * 100;
                }
                else
                {
                    PercentDiscount = decimal.Zero;
                }

                AmountForeign = value;
            }
        }

        public decimal UnitBackOrder
        {
            get
            {
                return _unitBackOrder;
            }

            set
            {
                // The change notification is raised after the field is updated.
                if (_unitBackOrder != value)
                {
                    _unitBackOrder = value;
                    InvokeUIPropertyChanged("UnitBackOrder");
                }
            }
        }

        /// <summary>
        /// The lookup for the line's receive location, mapped to LocationId.
        /// </summary>
        [BusinessEntityPropertyMapping("LocationId")]
        public UILocationLookup Location
        {
            get
            {
                // A LocationId of 0 is treated like null, so no lookup is built for it.
                if (null == _location && BusinessObject.LocationId != null && BusinessObject.LocationId != 0)
                {
                    _location = this.BuildLookup<UILocationLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.ILocationLookup>(BusinessObject.LocationId);
                }

                return _location;
            }

            set
            {
                // The setter always writes LocationId, and null clears it.
                _location = value;

                if (value != null)
                {
                    BusinessObject.LocationId = value.Id;
                }
                else
                {
                    BusinessObject.LocationId = null;
                }
            }
        }

        /// <summary>
        /// Plain value with no link to the business object or to UnitCount.
        /// </summary>
        public decimal ReceiveUnitCount { get; set; }

        /// <summary>
        /// Only lines with an inventoried item are moved, to the parent context's default location,
        /// and their lookup is rebuilt to match. Other lines keep their location.
        /// </summary>
        public void ResetItemLineLocation(int location)
        {
            if (Item != null && Item.IsInventoried)
            {
                BusinessObject.LocationId = this.ParentContext.GetDefaultLocationId();
                Location = this.BuildLookup<UILocationLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.ILocationLookup>(BusinessObject.LocationId);
            }
        }

        /// <summary>
        /// Keeps all incoming rules and appends a decimal-precision rule on ItemTotal with a
        /// parameter value of 2.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var toBeReturn = new List<IUIBusinessRuleDescriptor>();

            toBeReturn.AddRange(uiRules);

            toBeReturn.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                ObjectDescriber.GetName<UIPurchaseEventItemLine, decimal>(e => e.ItemTotal),
                "CommonBusinessRules.DecimalPrecision",
                "CommonBusinessRules.DecimalPrecision",
                new List<VALNEVIK.Huxley.API.Core.Validation.RuleParameter> { new VALNEVIK.Huxley.API.Core.Validation.RuleParameter { Name = "", Value = "2" } }));

            return toBeReturn;
        }
    }
}
