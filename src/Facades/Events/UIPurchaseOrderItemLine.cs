/*
 * Wraps an IPurchaseOrderItemLine as a UI line and keeps its unit count, unit price, discount,
 * line amount and tax columns consistent while any one of them is edited. Each editable setter
 * recomputes the dependent figures. For foreign-currency purchases the foreign price is stored and
 * the local price is derived by dividing by the parent's exchange rate. The business object holds
 * exclusive and inclusive unit prices side by side: the getters pick one by IsTaxExclusive, and
 * PreIsTaxExclusiveSet and UpdateUnitAmount rebuild the other after tax recalculation or a mode
 * switch. Choosing an item fills in location, discount, tax code, account, description and a
 * starting price, and Quantity switches to the received count once receiving has begun.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.GUI.Purchase;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// UI line for one ordered or received item; most numeric properties read and write the typed
    /// BusinessObject directly, so the setters here are the only place where dependent figures are
    /// recomputed.
    /// </summary>
    public class UIPurchaseOrderItemLine : UIPurchaseOrderFinancialLine, IUIPurchaseItemLine
    {

        private ITaxServiceLocal _taxService;
        /// <summary>
        /// Lazy-loaded tax service.
        /// </summary>
        private ITaxServiceLocal TaxService
        {
            // A null result is stored when Context is null, so the next access tries to create the
            // service again rather than keeping the null.
            get { return _taxService ?? (_taxService = Context != null ? Context.CreateService<ITaxServiceLocal>() : null); }
        }

        public UIPurchaseOrderItemLine() : base() { }
        public UIPurchaseOrderItemLine(IPurchaseOrderItemLine purchaseOrderLine) : base(purchaseOrderLine) { }

        /// <summary>
        /// Updates the UnitAmount if UnitAmount is 0 or UnitAmountInclusive if UnitAmountInclusive is 0
        /// </summary>
        private void UpdateUnitAmount()
        {
            // Back-fills a zero displayed unit price from the line amount and discount through
            // CalcUnitPrice. The foreign path divides by Quantity and the local path by UnitCount.
            if (this.UnitAmount == 0 && Quantity != 0)
            {
                if (IsForeignPurchase)
                    this.UnitAmountForeign = PurchaseItemLineUtilities.CalcUnitPrice(Quantity, this.AmountForeign, this.BusinessObject.PercentDiscount);
                else
                    this.UnitAmount = PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, this.Amount, this.BusinessObject.PercentDiscount);
            }

            // In inclusive mode the exclusive columns are recomputed from the exclusive line
            // amount; a full 100% discount is kept out of this path.
            if (!IsTaxExclusive)
            {
                if (Quantity != 0 && this.BusinessObject.PercentDiscount != 100)
                {
                    if (IsForeignPurchase)
                    {
                        this.BusinessObject.UnitAmountForeign = PurchaseItemLineUtilities.CalcUnitPrice(Quantity, this.BusinessObject.AmountForeign.GetValueOrDefault(), this.BusinessObject.PercentDiscount);
                        // Local price is the foreign price over the rate, rounded to 6 places away
                        // from zero; e.g. foreign 12.50 at rate 1.25 gives 10.000000.
                        BusinessObject.UnitAmount.Value = Math.Round(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                    }
                    else
                        this.BusinessObject.UnitAmount.Value = PurchaseItemLineUtilities.CalcUnitPrice(Quantity, this.BusinessObject.Amount.Value, this.BusinessObject.PercentDiscount);
                }
                // With zero quantity there is no amount to divide, so the exclusive price is found
                // by taking the per-unit tax off the inclusive unit price.
                if (Quantity == 0)
                {
                    // When both the amount and the displayed price are zero, the exclusive columns
                    // are zeroed rather than derived.
                    if (Amount == 0 && UnitAmount == 0)
                    {
                        this.BusinessObject.UnitAmount.Value = 0;
                        if (IsForeignPurchase)
                            this.BusinessObject.UnitAmountForeign = 0;
                    }
                    else
                    {
                        if (IsForeignPurchase)
                        {
                            this.BusinessObject.UnitAmountForeign = Math.Round((UnitAmountForeign.GetValueOrDefault(0) - PurchaseItemLineUtilities.GetUnitTaxAmount(UnitAmountForeign.GetValueOrDefault(0), IsTaxExclusive, TaxCode, TaxService)), 6);
                            BusinessObject.UnitAmount.Value = Math.Round(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate, 6);
                        }
                        else
                            this.BusinessObject.UnitAmount.Value = Math.Round(UnitAmount - PurchaseItemLineUtilities.GetUnitTaxAmount(UnitAmount, IsTaxExclusive, TaxCode, TaxService), 6);
                    }
                }
            }
            else
            {
                // In exclusive mode the inclusive columns are nulled, which marks them as stale so
                // PreIsTaxExclusiveSet rebuilds them on the next switch to inclusive.
                BusinessObject.UnitAmountInclusive = null;
                BusinessObject.UnitAmountInclusiveForeign = null;
            }
        }

        /// <summary>
        /// Unit columns are refreshed after every taxable-amount recalculation so they follow the
        /// new tax.
        /// </summary>
        public override void CalculateTaxableAmount()
        {
            base.CalculateTaxableAmount();
            UpdateUnitAmount();
        }

        /// <summary>
        /// Same refresh after a tax recalculation for a given tax code.
        /// </summary>
        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            base.CalculateTaxAmount(taxCode);
            UpdateUnitAmount();
        }

        /// <summary>
        /// Receives the mode the line is about to take, and runs before base so the derived columns
        /// are filled while IsTaxExclusive still holds the old mode. When switching to inclusive it
        /// fills the inclusive columns only if they are null. When switching to exclusive with zero
        /// quantity it strips the per-unit tax from the inclusive price.
        /// </summary>
        protected override void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
            if (!changeIsExlusiveTo)
            {
                if (BusinessObject.UnitAmountInclusive == null)
                {
                    // With quantity and a discount below 100%, the inclusive price is taken from
                    // exclusive amount plus tax spread over the quantity.
                    if (Quantity != 0 && this.BusinessObject.PercentDiscount != 100)
                    {
                        if (IsForeignPurchase)
                        {
                            this.BusinessObject.UnitAmountInclusiveForeign = PurchaseItemLineUtilities.CalcUnitPrice(Quantity, this.BusinessObject.AmountForeign.GetValueOrDefault() + TaxAmountForeign, this.BusinessObject.PercentDiscount);
                            // This local inclusive value is the unrounded quotient, unlike the
                            // rounded one in the zero-quantity branch below.
                            BusinessObject.UnitAmountInclusive = BusinessObject.UnitAmountInclusiveForeign / ParentExchangeRate;
                        }
                        else
                            this.BusinessObject.UnitAmountInclusive = PurchaseItemLineUtilities.CalcUnitPrice(Quantity, this.BusinessObject.Amount.Value + TaxAmount, this.BusinessObject.PercentDiscount);
                    }
                    else if (IsForeignPurchase)
                    {
                        // Otherwise the per-unit tax is added to the exclusive unit price and
                        // rounded to 6 places.
                        this.BusinessObject.UnitAmountInclusiveForeign = Math.Round(this.BusinessObject.UnitAmountForeign.GetValueOrDefault() + PurchaseItemLineUtilities.GetUnitTaxAmount(this.BusinessObject.UnitAmountForeign.GetValueOrDefault(), IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
                        BusinessObject.UnitAmountInclusive = Math.Round(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                    }
                    else
                        this.BusinessObject.UnitAmountInclusive = Math.Round(this.BusinessObject.UnitAmount.Value + PurchaseItemLineUtilities.GetUnitTaxAmount(this.BusinessObject.UnitAmount.Value, IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
                }
            }
            else if (Quantity == 0)
            {
                // Moving to exclusive with zero quantity: the exclusive price is the inclusive
                // price minus its per-unit tax, and the local figure follows by exchange rate.
                if (IsForeignPurchase)
                {
                    this.BusinessObject.UnitAmountForeign = Math.Round(this.BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0) - PurchaseItemLineUtilities.GetUnitTaxAmount(this.BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0), IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
                    BusinessObject.UnitAmount.Value = Math.Round(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                }
                else
                    this.BusinessObject.UnitAmount.Value = Math.Round(this.BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) - PurchaseItemLineUtilities.GetUnitTaxAmount(this.BusinessObject.UnitAmountInclusive.GetValueOrDefault(0), IsTaxExclusive, TaxCode, TaxService), 6, MidpointRounding.AwayFromZero);
            }

            base.PreIsTaxExclusiveSet(changeIsExlusiveTo);
        }

        /// <summary>
        /// Hides the base property with the typed interface; the as-cast yields null if the base
        /// object is not an IPurchaseOrderItemLine.
        /// </summary>
        new public IPurchaseOrderItemLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseOrderItemLine; }
        }

        public virtual void SetupItemLine()
        {
            // Don't do anything, child classes may want to override this
        }

        /// <summary>
        /// Copies the unit count of the received line whose PurchaseOrderItemLineId matches this
        /// line. If several match, the last one wins; if none match, UnitReceived keeps its value.
        /// </summary>
        public void SetupItemsReceived(IList<IReceiveItemEventLine> itemReceivedList)
        {
            foreach (var item in itemReceivedList)
            {
                if (item.PurchaseOrderItemLineId == BusinessObject.Id)
                {
                    this.UnitReceived = item.UnitCount;
                }
            }
        }

        /// <summary>
        /// Typed entry point that forwards to the base injection, limiting callers to
        /// purchase-order item lines.
        /// </summary>
        public void InjectBusinessObject(IPurchaseOrderItemLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Mapped to both the TaxCode and Component properties of UITaxTransaction; reads and
        /// writes pass straight to base.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode"), BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        override public UITaxCode TaxCode
        {
            get { return base.TaxCode; }
            set
            {
                base.TaxCode = value;
            }
        }

        [BusinessEntityPropertyMapping("Amount")]
        public override decimal Amount
        {
            get { return base.Amount; }
            set { base.Amount = value; }
        }

        /// <summary>
        /// returns purchase unit count, Reason for sharing the quanity field here because it can be either order or receive in ui and when it is received we want to use the received quantity for certain calculation.
        /// </summary>
        public virtual decimal Quantity
        {
            get
            {
                // The received count is used as soon as this line has a positive received count or
                // the parent has received anything. In the second case this can be zero even if
                // units were ordered.
                if (UnitReceived > 0 || ParentPurchase.HasReceivedSomeItem)
                {
                    return UnitReceived;
                }
                return BusinessObject.UnitCount;
            }
        }

        /// <summary>
        /// Numeric amount from a purchase item or costing line
        /// </summary>        
        public decimal UnitCount
        {
            get { return this.BusinessObject.UnitCount; }
            // Runs only on a real change, mirrors the value into PurchaseOrderUnitCount and
            // recomputes the amount as Quantity × price × (1 − discount/100). E.g. 4 × 25 at 10%
            // gives 90. Quantity may be the received count rather than the new value.
            set
            {
                if (BusinessObject.UnitCount != value)
                {
                    BusinessObject.UnitCount = value;
                    this.PurchaseOrderUnitCount = value;
                    if (IsForeignPurchase)
                        this.AmountForeign = Quantity * UnitAmountForeign.GetValueOrDefault() * (1 - BusinessObject.PercentDiscount / 100);
                    else
                        this.Amount = (decimal)(Quantity * UnitAmount * (1 - BusinessObject.PercentDiscount / 100));
                }
            }
        }

        /// <summary>
        /// Filled by SetupItemsReceived; Quantity prefers it over the ordered count.
        /// </summary>
        public decimal UnitReceived { get; set; }

        public decimal UnitAmount
        {
            // Returns the column matching the current mode; a missing inclusive price reads as 0.
            get
            {
                if (IsTaxExclusive)
                {
                    return this.BusinessObject.UnitAmount.Value;
                }
                else
                {
                    return this.BusinessObject.UnitAmountInclusive ?? 0;
                }
            }
            set
            {
                // Writing the exclusive column nulls the inclusive one so it is rebuilt later. The
                // amount is then recomputed from Quantity and discount. With a zero unit count,
                // UpdateUnitAmount also runs to derive the other column from the price itself.
                if (UnitAmount != value)
                {
                    if (IsTaxExclusive)
                    {
                        this.BusinessObject.UnitAmount.Value = value;
                        BusinessObject.UnitAmountInclusive = null;
                    }
                    else
                        this.BusinessObject.UnitAmountInclusive = value;

                    this.Amount = (decimal)(Quantity * value * (1 - BusinessObject.PercentDiscount / 100));
                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        public decimal? UnitAmountForeign
        {
            // The exclusive foreign price can be null, while a missing inclusive foreign price
            // reads as 0.
            get
            {
                if (IsTaxExclusive)
                {
                    return this.BusinessObject.UnitAmountForeign;
                }
                else
                {
                    return this.BusinessObject.UnitAmountInclusiveForeign ?? 0;
                }
            }
            set
            {
                // Mirrors the UnitAmount setter in foreign currency; the local columns follow
                // through CalculateUnitAmountFromUnitAmountForeign.
                if (UnitAmountForeign!=value)
                {
                    if (IsTaxExclusive)
                    {
                        this.BusinessObject.UnitAmountForeign = value.GetValueOrDefault();
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }
                    else
                        this.BusinessObject.UnitAmountInclusiveForeign = value;

                    // On a domestic purchase both foreign columns are cleared right after the
                    // write. The conversion below then does nothing, but AmountForeign is still
                    // set from the value.
                    if (ParentPurchase.ForeignCurrencyId == null)
                    {
                        this.BusinessObject.UnitAmountForeign = null;
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }
                    CalculateUnitAmountFromUnitAmountForeign();
                    this.AmountForeign = Quantity * value.GetValueOrDefault() * (1 - BusinessObject.PercentDiscount / 100);
                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Converts the current foreign price column to local by dividing by ParentExchangeRate,
        /// rounded to 6 places away from zero, and raises a UnitAmount change. It does nothing for
        /// domestic purchases.
        /// </summary>
        public void CalculateUnitAmountFromUnitAmountForeign()
        {
            if (IsForeignPurchase)
            {
                if (IsTaxExclusive)
                {
                    this.BusinessObject.UnitAmount.Value = Math.Round(this.BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                    BusinessObject.UnitAmountInclusive = null;
                }
                else
                {
                    this.BusinessObject.UnitAmountInclusive = Math.Round(this.BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                }
                this.InvokeUIPropertyChanged("UnitAmount");
            }
        }

        public bool IsForeignPurchase
        {
            // A purchase is foreign exactly when the parent has a foreign currency id.
            get { return this._parentPurchase.ForeignCurrencyId != null; }
        }

        public decimal ParentExchangeRate
        {
            // A missing rate counts as 1, so foreign and local figures are equal.
            get { return this._parentPurchase.CurrencyExchangeRate.GetValueOrDefault(1); }
        }

        protected override decimal GetTaxBasisAmount()
        {
            // Tax is based on Amount, the line total as edited in the current mode.
            return Amount;
        }

        public decimal PercentDiscount
        {
            // Shown rounded to 2 places, while the stored value keeps full precision as written by
            // the ItemTotal setters.
            get { return Math.Round(this.BusinessObject.PercentDiscount, 2); }
            set
            {
                // Compares against the stored value, then recomputes the amount; e.g. 2 × 50 at
                // 25% gives 75.
                if (this.BusinessObject.PercentDiscount != value)
                {
                    this.BusinessObject.PercentDiscount = value;
                    if (IsForeignPurchase)
                        this.AmountForeign = Quantity * UnitAmountForeign.GetValueOrDefault(0) * (1 - value / 100);
                    else
                        this.Amount = (decimal)(Quantity * UnitAmount * (1 - value / 100));
                }
            }
        }

        private bool? _useInventoryPrice;
        private bool UseInventoryPrice
        {
            get
            {
                // Cached only once company preferences are reachable; until then it reads false
                // and is looked up again next time.
                if (!_useInventoryPrice.HasValue && this.Context != null && this.Context.CompanyPreferences != null)
                    _useInventoryPrice = Context.CompanyPreferences.UseInventoryPrice;
                return _useInventoryPrice ?? false;
            }
        }

        /// <summary>
        /// Injects a ui item into the ui item line - used when receiving item from reciving event ui
        /// </summary>
        /// <param name="item"></param>
        public void InjectUIItem(UIItem item)
        {
            // Swaps the cached item lookup without touching ItemId, price, tax or location, unlike
            // the Item setter.
            _uiItemLookup = this.BuildLookup<UIItemLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.IItemLookup>(item.Id);
        }

        private UIItemLookup _uiItemLookup;
        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemLookup Item
        {
            // lazy loading because lookups can't watch to see if its associated object has changed
            get { return _uiItemLookup ?? (_uiItemLookup = this.BuildLookup<UIItemLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.IItemLookup>(this.BusinessObject.ItemId)); }
            set
            {
                // The lookup is cached first, and the defaults below run only when the item id
                // actually changes, so reselecting the same item keeps the user's edits.
                _uiItemLookup = value;
                if (value != null)
                {
                    if (this.BusinessObject.ItemId != value.Id)
                    {
                        var purchaseItemLookup = _uiItemLookup.GetPurchasedItemLookup(value.Id);
                        // Inventoried items get a location: the item's default receive location in
                        // multi-location mode, otherwise the context default. Non-inventoried
                        // items get none.
                        if (_uiItemLookup.IsInventoried)
                            this.BusinessObject.LocationId = this.Context.IsMultiLocation ? _uiItemLookup.BusinessObject.DefaultReceiveLocationId : ParentContext.GetDefaultLocationId();
                        else
                            BusinessObject.LocationId = null;

                        var _supplierBuyingDetails = this.ParentPurchase != null ? this.ParentPurchase.SupplierBuyingDetails : null;

                        // Discount comes from the supplier's volume discount, or 0 when there are
                        // no buying details.
                        PercentDiscount = _supplierBuyingDetails != null ? Convert.ToDecimal(_supplierBuyingDetails.VolumeDiscount ?? 0) : 0;
                        // The supplier's tax code wins over the item's buy tax code. It is set
                        // before the price because the inclusive price derivation below reads
                        // TaxCode.
                        if (this._parentPurchase.SupplierTaxCode != null)
                            this.TaxCode = this._parentPurchase.SupplierTaxCode;
                        else
                            TaxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(purchaseItemLookup.BuyTaxCodeId);
                        
                        // The price is zeroed first so the later assignment passes the setters'
                        // change check even when the new price equals the old one.
                        if (IsForeignPurchase)
                            UnitAmountForeign = 0;
                        else
                            UnitAmount = 0;
                        this.BusinessObject.ItemId = value.Id;
                        if (BusinessObject.LocationId == null)
                            Location = null;
                        else if (Location == null || Location.Id != BusinessObject.LocationId)
                            Location = this.BuildLookup<UILocationLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.ILocationLookup>(BusinessObject.LocationId);

                        this.DefaultDescription = _uiItemLookup.SalesPurchaseDescription;

                        this.BusinessObject.AccountId = _uiItemLookup.PurchaseAccountId;

                        // Every compliance region except Evvezo treats item prices as
                        // tax-inclusive. The line briefly switches to inclusive mode so the price
                        // lands in the inclusive column, then switches back, which makes
                        // PreIsTaxExclusiveSet derive the exclusive figures.
                        bool isUnitBasedPurchase = this.Context.ComplianceRegion != ComplianceRegion.Evvezo;
                        if (IsTaxExclusive && isUnitBasedPurchase)
                        {
                            IsTaxExclusive = false;
                            if (IsForeignPurchase)
                            {
                                var unitPriceForeign = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchaseItemLookup.StandardCost, purchaseItemLookup.LastPurchasedPrice);
                                UnitAmountForeign = unitPriceForeign; //Here itemprice is in incl so should be in inclusive column
                                // Overwrites the rounded local inclusive price from the
                                // UnitAmountForeign setter with the unrounded quotient.
                                BusinessObject.UnitAmountInclusive = unitPriceForeign / ParentExchangeRate;
                            }
                            else
                                UnitAmount = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchaseItemLookup.StandardCost, purchaseItemLookup.LastPurchasedPrice);
                            IsTaxExclusive = true;
                        }
                        else
                        {
                            // Reached when the line is already inclusive or the region is Evvezo;
                            // the price is written straight into the current mode.
                            var unitPrice = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchaseItemLookup.StandardCost, purchaseItemLookup.LastPurchasedPrice);
                            if (IsForeignPurchase)
                            {
                                // In inclusive mode for Evvezo, the stored item price is
                                // exclusive, so tax is added to it before it becomes the line's
                                // unit price.
                                var unitPriceForeign = (IsTaxExclusive || isUnitBasedPurchase) ? unitPrice : PurchaseItemLineUtilities.GetInclusiveUnitAmount(unitPrice, TaxCode, TaxService);
                                UnitAmountForeign = unitPriceForeign;
                                if (IsTaxExclusive)
                                {
                                    // In exclusive mode the local exclusive price is set from the
                                    // foreign price and the inclusive column is cleared.
                                    this.BusinessObject.UnitAmount.Value = unitPriceForeign / ParentExchangeRate;
                                    BusinessObject.UnitAmountInclusive = null;
                                }
                                else
                                    BusinessObject.UnitAmountInclusive = unitPriceForeign / ParentExchangeRate;
                            }
                            else
                                this.UnitAmount = (IsTaxExclusive || isUnitBasedPurchase) ? unitPrice : PurchaseItemLineUtilities.GetInclusiveUnitAmount(unitPrice, TaxCode, TaxService);
                        }
                    }
                }
                else
                {
                    // Clearing the item resets price, discount and tax code; location, description
                    // and account are left as they were.
                    this.BusinessObject.ItemId = null;
                    if (IsForeignPurchase)
                        UnitAmountForeign = default(decimal);
                    else
                        this.UnitAmount = decimal.Zero;
                    this.PercentDiscount = decimal.Zero;
                    this.TaxCode = null;
                }
            }
        }

        public string ItemDescription
        {
            get { return Item != null ? Item.ItemDescription : string.Empty; }
        }

        public decimal ItemTotal
        {
            get { return Amount; }
            set
            {
                // The sign of the count in use is aligned with the new total. The receive count is
                // used when it is nonzero; otherwise the ordered count is used, but only while
                // nothing has been received. E.g. a total of -80 turns a count of 4 into -4.
                if (ReceiveUnitCount != 0)
                {
                    if ((ReceiveUnitCount > 0 && value < 0) || (ReceiveUnitCount < 0 && value > 0))
                        ReceiveUnitCount = -ReceiveUnitCount;
                }
                else if (UnitReceived <= 0 && !ParentPurchase.HasReceivedSomeItem)
                {
                    if ((UnitCount > 0 && value < 0) || (UnitCount < 0 && value > 0))
                        UnitCount = -UnitCount;
                }

                // The discount is back-calculated and written directly so the PercentDiscount
                // setter does not recompute the amount; e.g. 4 × 25 = 100 with total 80 gives 20%.
                if (Quantity != 0 && UnitAmount != 0)
                {
                    var totalpur = Quantity * UnitAmount;
                    BusinessObject.PercentDiscount = (totalpur - value) / totalpur * 100;
                }
                else
                    PercentDiscount = 0;

                // Assigned last so it overrides any amount recomputed by the count flip above.
                this.Amount = value;

            }
        }

        [BusinessEntityPropertyMapping("TotalAmountForeign")]
        public decimal ItemTotalForeign
        {
            get { return AmountForeign; }
            set
            {
                // Same sign alignment as ItemTotal, applied to the foreign total.
                if (ReceiveUnitCount != 0)
                {
                    if ((ReceiveUnitCount > 0 && value < 0) || (ReceiveUnitCount < 0 && value > 0))
                        ReceiveUnitCount = -ReceiveUnitCount;
                }
                else if (UnitReceived <= 0 && !ParentPurchase.HasReceivedSomeItem)
                {
                    if ((UnitCount > 0 && value < 0) || (UnitCount < 0 && value > 0))
                        UnitCount = -UnitCount;
                }

                // This guards on the foreign unit price, which is the divisor here.
                if (Quantity != 0 && UnitAmountForeign.GetValueOrDefault() != 0)
                {
                    // E.g. 3 × 40 = 120 with a foreign total of 108 gives a 10% discount.
                    var totalpur = Quantity * UnitAmountForeign.GetValueOrDefault();
                    BusinessObject.PercentDiscount = (totalpur - value) / totalpur * 100;
                }
                else
                    PercentDiscount = 0;

                this.AmountForeign = value;
            }
        }

        public decimal UnitBackOrder { get; set; }

        /// <summary>
        /// Virtual so subclasses can back it with their own storage; the ItemTotal setters flip its
        /// sign.
        /// </summary>
        public virtual decimal ReceiveUnitCount { get; set; }

        private UILocationLookup _location;
        [BusinessEntityPropertyMapping("LocationId")]
        public UILocationLookup Location
        {
            // lazy loading because lookups can't watch to see if its associated object has changed
            get
            {
                // Built lazily, and a location id of 0 is treated the same as no location.
                if (_location == null && BusinessObject.LocationId != null && BusinessObject.LocationId != 0)
                    _location = this.BuildLookup<UILocationLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.ILocationLookup>(BusinessObject.LocationId);
                return _location;
            }
            set
            {
                // The lookup and the business object's LocationId are kept in step, with null
                // clearing both.
                _location = value;
                if (value != null)
                    BusinessObject.LocationId = value.Id;
                else
                    BusinessObject.LocationId = null;
            }
        }

        /// <summary>
        /// Set alongside UnitCount in its setter.
        /// </summary>
        public decimal PurchaseOrderUnitCount { get; set; }

        //useful for batch items and serial items, when a line for batch items and serial items are generated by ISs we need to reset the item line entry        
        public void ResetItemLineLocation(int location)
        {
            // Only inventoried items are reset to the context's default location; the lookup is
            // rebuilt and the Location setter writes the same id back.
            if (Item != null && Item.IsInventoried)
            {
                BusinessObject.LocationId = ParentContext.GetDefaultLocationId();
                Location = this.BuildLookup<UILocationLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.ILocationLookup>(BusinessObject.LocationId);
            }
        }

        private UIItem GetItem(int itemId)
        {
            // Loads the item through the item service and wraps it as a UIItem; returns null when
            // no service is created.
            IIntItemService _itemService =  Context.CreateService<IIntItemService>();
            if (_itemService != null)
                return this.BuildUIObject<IItem, UIItem>(_itemService.GetItemById(itemId));
            return null;

        }

        /// <summary>
        /// Copies the incoming rules and appends a decimal precision rule of 2 for ItemTotal. The
        /// property name is taken from the lambda, so a rename carries over to the rule.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var rules = new List<IUIBusinessRuleDescriptor>();
            rules.AddRange(uiRules);

            rules.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName<UIPurchaseOrderItemLine, decimal>(e => e.ItemTotal), "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision",
                new List<RuleParameter>() { new RuleParameter { Name = "", Value = "2" } }));

            return rules;
        }
    }
}
