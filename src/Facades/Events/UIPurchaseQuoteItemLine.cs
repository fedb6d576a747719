/*
 * Keeps one purchase quote item line's quantity, unit price, discount percent and line total in
 * step, in home or foreign currency and under tax-exclusive or tax-inclusive pricing. All values
 * live on an injected IPurchaseQuoteItemLine. Exclusive unit prices are kept in UnitAmount and
 * UnitAmountForeign, and inclusive ones in UnitAmountInclusive and UnitAmountInclusiveForeign. The
 * count, price and discount setters rebuild the line total as count × price × (1 − discount/100),
 * while the ItemTotal setters work backwards to a discount. Base tax recalculation and tax-mode
 * switches call UpdateUnitAmount and PreIsTaxExclusiveSet to fill in the other price form.
 * Choosing an Item seeds the tax code, discount, account and a default price.
 */
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Preferences;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.AccountGroups;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.CustomFields;
using VALNEVIK.Huxley.UI.Model.Facades.FinancialNotes;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.UI.Model.Facades.PurchaseOrders.Behaviour;
using VALNEVIK.Huxley.UI.Model.Facades.PurchaseOrders.History;
using VALNEVIK.Huxley.UI.Model.Facades.PurchaseOrders.Validation;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Model.Services.Messages;
using VALNEVIK.Huxley.Utilities.Reflection;
using System;
using System.Collections.Generic;
using UIExceptions = VALNEVIK.Huxley.UI.Model.Exceptions;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Amount and tax handling comes from UIPurchaseQuoteFinancialLine. UnitReceived,
    /// UnitBackOrder, Location and ReceiveUnitCount are plain auto-properties and are not stored on
    /// the business object.
    /// </summary>
    public class UIPurchaseQuoteItemLine : UIPurchaseQuoteFinancialLine, IUIPurchaseItemLine
    {
        /// <summary>
        /// Holds the tax service after TaxService first creates it.
        /// </summary>
        private Huxley.API.Services.Accounting.ITaxServiceLocal _taxService;
        public UIPurchaseQuoteItemLine()
        {
        }

        public UIPurchaseQuoteItemLine(IPurchaseQuoteItemLine purchaseQuoteLine) : base(purchaseQuoteLine)
        {
        }

        #region Services

        private Huxley.API.Services.Entities.ICardService CardService
        {
            get { return Context.CreateService<Huxley.API.Services.Entities.ICardService>(); }
        }

        private Huxley.API.Services.Accounting.ITaxServiceLocal TaxService
        {
            get
            {
                // Because of the null-conditional, a null Context yields null and nothing is
                // cached, so a later read tries again once Context is available.
                return _taxService ??
                       (_taxService = Context?.CreateService<Huxley.API.Services.Accounting.ITaxServiceLocal>());
            }
        }

        #endregion
       
        /// <summary>
        /// Refreshes the stored unit prices after amounts or tax change. With a zero displayed
        /// price and a non-zero count, it first derives a price from the line amount. In inclusive
        /// mode it then rewrites the exclusive unit price, either from the amount or, when the
        /// count is zero, by removing unit tax from the inclusive price. In exclusive mode it
        /// clears the inclusive copies.
        /// </summary>
        private void UpdateUnitAmount()
        {
            // UnitAmount returns the field for the current tax mode, so this tests the price the
            // user sees. A zero count is excluded so that no price is derived from an amount that
            // has no quantity.
            if (UnitAmount == 0 && UnitCount != 0)
            {

                if (IsForeignPurchase)
                {
                    // This goes through the UnitAmountForeign setter, which also converts to home
                    // currency and resets AmountForeign.
                    UnitAmountForeign = PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, AmountForeign, BusinessObject.PercentDiscount);
                }
                else
                {
                    UnitAmount = PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, Amount, BusinessObject.PercentDiscount);
                }
            }

            if (!IsTaxExclusive)
            {
                // A 100 percent discount is skipped because the discounted amount is then zero and
                // says nothing about the unit price.
                if (UnitCount != 0 && BusinessObject.PercentDiscount != 100)
                {
                    if (IsForeignPurchase)
                    {
                        BusinessObject.UnitAmountForeign = PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, BusinessObject.AmountForeign.GetValueOrDefault(), BusinessObject.PercentDiscount);
                        // The home price is the foreign price divided by the exchange rate,
                        // rounded to six places away from zero; for example, 12.5 at a rate of 0.8
                        // gives 15.625.
                        BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate), 6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmount.Value = PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, BusinessObject.Amount.Value, BusinessObject.PercentDiscount);
                    }

                }

                // With no quantity there is no amount to divide, so the exclusive price is taken
                // from the displayed inclusive price instead.
                if (UnitCount == 0)
                {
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
                            // The exclusive foreign price is the inclusive foreign price minus the
                            // unit tax from GetUnitTaxAmount. This Round call uses decimal.Round's
                            // default to-even midpoint rule.
                            BusinessObject.UnitAmountForeign = decimal.Round((UnitAmountForeign.GetValueOrDefault(0M) -
                                                                              PurchaseItemLineUtilities
                                                                                  .GetUnitTaxAmount(
                                                                                      UnitAmountForeign
                                                                                          .GetValueOrDefault(0M),
                                                                                      IsTaxExclusive, TaxCode,
                                                                                      TaxService)), 6);
                            BusinessObject.UnitAmount.Value =
                                decimal.Round(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate,
                                    6);
                        }
                        else
                        {
                            BusinessObject.UnitAmount.Value = decimal.Round((UnitAmount -
                                                                               PurchaseItemLineUtilities
                                                                                   .GetUnitTaxAmount(UnitAmount,
                                                                                       IsTaxExclusive, TaxCode,
                                                                                       TaxService)), 6);
                        }
                    }
                }
            }
            else
            {
                // The inclusive copies are dropped so that PreIsTaxExclusiveSet, which only fills
                // them when null, rebuilds them on the next switch to inclusive.
                BusinessObject.UnitAmountInclusive = null;
                BusinessObject.UnitAmountInclusiveForeign = null;
            }
        }

        /// <summary>
        /// The base calculation runs first, so UpdateUnitAmount works from the new amounts.
        /// </summary>
        public override void CalculateTaxableAmount()
        {
            base.CalculateTaxableAmount();
            UpdateUnitAmount();
        }

        /// <summary>
        /// As with the taxable amount, the base tax is computed before the unit prices are
        /// refreshed.
        /// </summary>
        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            base.CalculateTaxAmount(taxCode);
            UpdateUnitAmount();
        }

        /// <summary>
        /// The parameter is the mode being switched to. Moving to exclusive with a zero count
        /// rebuilds the exclusive price from the inclusive one by subtracting unit tax. Moving to
        /// inclusive fills a missing inclusive price, either from amount plus tax per unit or by
        /// adding unit tax to the exclusive price. The base handling runs last.
        /// </summary>
        protected override void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
            if (changeIsExlusiveTo)
            {
                // With a non-zero count the stored exclusive price is left unchanged here.
                if (UnitCount == 0)
                {
                    if (IsForeignPurchase)
                    {
                        BusinessObject.UnitAmountForeign = decimal.Round((BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0M) -
                                                                          PurchaseItemLineUtilities
                                                                              .GetUnitTaxAmount(BusinessObject
                                                                                  .UnitAmountInclusiveForeign
                                                                                  .GetValueOrDefault(0M),
                                                                                  IsTaxExclusive, TaxCode,
                                                                                  TaxService)), 6, MidpointRounding.AwayFromZero);
                        BusinessObject.UnitAmount.Value =
                            decimal.Round((BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate),
                                6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountInclusive.GetValueOrDefault(0M) -
                                                                         PurchaseItemLineUtilities
                                                                             .GetUnitTaxAmount(BusinessObject
                                                                                 .UnitAmountInclusive
                                                                                 .GetValueOrDefault(0M),
                                                                                 IsTaxExclusive, TaxCode,
                                                                                 TaxService)), 6, MidpointRounding.AwayFromZero);
                    }
                }
            }
            else
            {
                // An inclusive price that is already present is kept. It is null after
                // UpdateUnitAmount ran in exclusive mode, and that forces this rebuild.
                if (BusinessObject.UnitAmountInclusive == null)
                {
                    if (UnitCount != 0 && BusinessObject.PercentDiscount != 100)
                    {
                        if (IsForeignPurchase)
                        {
                            // For example, a count of 4 with a foreign amount of 100, tax of 10
                            // and no discount passes 110 to CalcUnitPrice.
                            BusinessObject.UnitAmountInclusiveForeign =
                                PurchaseItemLineUtilities.CalcUnitPrice(UnitCount, BusinessObject.AmountForeign.GetValueOrDefault() + TaxAmountForeign,
                                    BusinessObject.PercentDiscount);
                            // Unlike the other conversions in this method, this one is not
                            // rounded.
                            BusinessObject.UnitAmountInclusive = BusinessObject.UnitAmountInclusiveForeign / ParentExchangeRate;
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive =
                                PurchaseItemLineUtilities.CalcUnitPrice(UnitCount,
                                    BusinessObject.Amount.Value + TaxAmount, BusinessObject.PercentDiscount);
                        }
                    }
                    else if (IsForeignPurchase)
                    {
                        // With no count, or a full discount, the inclusive price is the exclusive
                        // price plus its unit tax, rounded to six places.
                        BusinessObject.UnitAmountInclusiveForeign = decimal.Round(BusinessObject.UnitAmountForeign.GetValueOrDefault() +
                                                                      PurchaseItemLineUtilities.GetUnitTaxAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault(), IsTaxExclusive, TaxCode,
                                                                                          TaxService),6, MidpointRounding.AwayFromZero);
                        BusinessObject.UnitAmountInclusive = decimal.Round(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate,6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = decimal.Round(BusinessObject.UnitAmount.Value +
                                                                                PurchaseItemLineUtilities.GetUnitTaxAmount(BusinessObject.UnitAmount.Value, IsTaxExclusive, TaxCode,
                                                                                    TaxService), 6, MidpointRounding.AwayFromZero);
                    }
                }
            }

            base.PreIsTaxExclusiveSet(changeIsExlusiveTo);
        }

        #region IUIPurchaseItemLine
        /// <summary>
        /// Gives a typed view of the base business object. It is null if the injected object is not
        /// an IPurchaseQuoteItemLine, and most members here would then throw on access.
        /// </summary>
        public new IPurchaseQuoteItemLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseQuoteItemLine; }
        }

        /// <summary>
        /// Does nothing for quote item lines.
        /// </summary>
        public void SetupItemLine()
        {
        }

        /// <summary>
        /// Narrows the accepted type so this overload only takes quote item lines before handing
        /// them to the base.
        /// </summary>
        public new void InjectBusinessObject(IPurchaseQuoteItemLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Overridden only to carry the property mappings; get and set pass straight to the base.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public override UITaxCode TaxCode
        {
            get { return base.TaxCode; }
            set { base.TaxCode = value; }
        }

        [BusinessEntityPropertyMapping("Amount")]
        public override decimal Amount
        {
            get { return base.Amount; }
            set { base.Amount = value; }
        }

        /// <summary>
        /// Changing the count rebuilds the total in the purchase's currency from the displayed
        /// price. For example, 3 units at 20 with a 10 percent discount gives 3 × 20 × 0.9 = 54.
        /// Setting the same value again does nothing.
        /// </summary>
        public decimal UnitCount
        {
            get { return BusinessObject.UnitCount; }
            set
            {
                if (BusinessObject.UnitCount != value)
                {
                    BusinessObject.UnitCount = value;

                    if (IsForeignPurchase)
                    {
                        AmountForeign = UnitCount * UnitAmountForeign.GetValueOrDefault() * (decimal.One - (BusinessObject.PercentDiscount / 100));

                    }
                    else
                    {
                        Amount = UnitCount * UnitAmount * (decimal.One - (BusinessObject.PercentDiscount / 100));

                    }
                }
            }
        }

        public decimal UnitReceived { get; set; }

        /// <summary>
        /// Returns the exclusive or inclusive stored price according to the tax mode, and reads a
        /// missing inclusive price as 0.
        /// </summary>
        public decimal UnitAmount
        {
            get
            {
                if (IsTaxExclusive)
                {
                    return BusinessObject.UnitAmount.Value;
                }
                else
                {
                    return BusinessObject.UnitAmountInclusive.GetValueOrDefault(0);
                }
            }
            set
            {
                // The comparison uses the mode-dependent getter, so an unchanged value skips all
                // recalculation.
                if (UnitAmount != value)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmount.Value = value;
                        // The inclusive copy is cleared so that a later switch to inclusive
                        // rebuilds it from this new price.
                        BusinessObject.UnitAmountInclusive = null;
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = value;
                    }

                    // Amount is set in home currency even on a foreign purchase. With a zero count
                    // it becomes 0 whatever the price.
                    Amount = UnitCount * value * (decimal.One - (BusinessObject.PercentDiscount / 100));

                    // A zero count leaves Amount at zero, so UpdateUnitAmount is called directly
                    // to derive the other price form from the entered price.
                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// In exclusive mode the value can be null; in inclusive mode a missing value is read as 0.
        /// </summary>
        public decimal? UnitAmountForeign
        {
            get
            {
                if (IsTaxExclusive)
                {
                    return BusinessObject.UnitAmountForeign;
                }
                else
                {
                    return BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0m);
                }
            }

            set
            {
                if (UnitAmountForeign != value)
                {
                    if (IsTaxExclusive)
                    {
                        // In exclusive mode a null value is stored as 0.
                        BusinessObject.UnitAmountForeign = value.GetValueOrDefault();
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusiveForeign = value;
                    }

                    // On a home-currency purchase both foreign fields are wiped again, so only the
                    // home fields keep values.
                    if (!ParentPurchase.ForeignCurrencyId.HasValue)
                    {
                        BusinessObject.UnitAmountForeign = null;
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }
                    // Converts the new foreign price to home currency before AmountForeign is
                    // recomputed from the entered value.
                    CalculateUnitAmountFromUnitAmountForeign();
                    AmountForeign = UnitCount * value.GetValueOrDefault() * (decimal.One - (BusinessObject.PercentDiscount / 100));

                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Divides the foreign price that matches the tax mode by the exchange rate, rounding to
        /// six places away from zero; for example, 100 at a rate of 1.5 gives 66.666667. It then
        /// raises a UnitAmount change notification. On a home-currency purchase it returns without
        /// changes.
        /// </summary>
        public void CalculateUnitAmountFromUnitAmountForeign()
        {
            if (!IsForeignPurchase)
            {
                return;
            }

            if (IsTaxExclusive)
            {
                BusinessObject.UnitAmount.Value =
                    decimal.Round((BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate), 6,
                        MidpointRounding.AwayFromZero);
                BusinessObject.UnitAmountInclusive = null;
            }
            else
            {
                BusinessObject.UnitAmountInclusive = decimal.Round((BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate), 6,
                    MidpointRounding.AwayFromZero);
            }
            InvokeUIPropertyChanged("UnitAmount");
        }

        /// <summary>
        /// A line counts as foreign when its parent purchase has a foreign currency id.
        /// </summary>
        public bool IsForeignPurchase
        {
            get
            {
                return _parentPurchase.ForeignCurrencyId.HasValue;
            }
        }

        public decimal ParentExchangeRate
        {
            get
            {
                // A missing rate counts as 1, so dividing by it leaves amounts unchanged.
                return _parentPurchase.CurrencyExchangeRate.GetValueOrDefault(decimal.One);
            }
        }

        /// <summary>
        /// Tax is based on Amount, which is the discounted line total that ItemTotal exposes.
        /// </summary>
        protected override decimal GetTaxBasisAmount()
        {
            return Amount;
        }

        /// <summary>
        /// Reads round to two places, but the stored discount keeps full precision, and ItemTotal
        /// can write it directly.
        /// </summary>
        public decimal PercentDiscount
        {
            get { return decimal.Round(BusinessObject.PercentDiscount, 2); }
            set
            {
                // The comparison is against the unrounded stored value, not the getter.
                if (BusinessObject.PercentDiscount != value)
                {
                    BusinessObject.PercentDiscount = value;

                    if (IsForeignPurchase)
                    {
                        AmountForeign = UnitCount * UnitAmountForeign.GetValueOrDefault(0M) * (decimal.One - (value / 100));
                    }
                    else
                    {
                        Amount = UnitCount * UnitAmount * (decimal.One - (value / 100));
                    }
                }
            }
        }

        /// <summary>
        /// Holds the company preference once read; null means it has not been read yet.
        /// </summary>
        private bool? _useInventoryPrice = null;

        private bool UseInventoryPrice
        {
            get
            {
                // While Context or its preferences are missing, this stays null and is read again
                // next time, and the property reports false meanwhile.
                if (_useInventoryPrice == null && Context != null && Context.CompanyPreferences != null)
                {
                    _useInventoryPrice = Context.CompanyPreferences.UseInventoryPrice;
                }

                return _useInventoryPrice ?? false;
            }
        }

        private UIItemLookup _uiItemLookup = null;

        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemLookup Item
        {
            // Builds the lookup from ItemId on first read and caches it until the setter replaces
            // it.
            get { return _uiItemLookup ?? (_uiItemLookup = BuildLookup<UIItemLookup, IItemLookup>(BusinessObject.ItemId)); }
            // Selecting a different item resets the line. It takes the discount from the supplier
            // volume discount, the tax code from the supplier or the item's buy tax code, the
            // description and the account. It also sets a default price from GetUnitPrice using
            // standard cost or last purchase price, as UseInventoryPrice decides. Reselecting the
            // same item only replaces the cached lookup.
            set
            {
                _uiItemLookup = value;
                if (value != null)
                {
                    if (BusinessObject.ItemId != value.Id)
                    {
                        var purchasedItemLookup = _uiItemLookup.GetPurchasedItemLookup(value.Id);
                        var supplierBuyingDetailsLookup = this.ParentPurchase != null ? this.ParentPurchase.SupplierBuyingDetails : null;
                        // The volume discount is converted to decimal; without supplier buying
                        // details the discount becomes 0.
                        PercentDiscount = supplierBuyingDetailsLookup != null ? System.Convert.ToDecimal(supplierBuyingDetailsLookup.VolumeDiscount.GetValueOrDefault()) : 0m;

                        // A supplier tax code takes precedence over the item's own buy tax code.
                        if (_parentPurchase.SupplierTaxCode != null)
                        {
                            TaxCode = _parentPurchase.SupplierTaxCode;
                        }
                        else
                        {
                            TaxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(purchasedItemLookup.BuyTaxCodeId);
                        }

                        // The price is zeroed before ItemId changes, so the totals drop to zero
                        // until the default price below is applied.
                        if (IsForeignPurchase)
                        {
                            UnitAmountForeign = 0;
                        }
                        else
                        {
                            UnitAmount = 0;
                        }

                        BusinessObject.ItemId = value.Id;

                        DefaultDescription = _uiItemLookup.SalesPurchaseDescription;
                        BusinessObject.AccountId = _uiItemLookup.PurchaseAccountId;
                        // Every compliance region except UAE sets IsServiceType to true.
                        bool IsServiceType = (this.Context.ComplianceRegion != ComplianceRegion.UAE);
                        // The line is flipped to inclusive, so the default price is written
                        // through the setters as an inclusive price, and then flipped back to
                        // exclusive.
                        if (this.IsTaxExclusive && IsServiceType)
                        {
                            this.IsTaxExclusive = false;
                            if (IsForeignPurchase)
                            {
                                decimal defaultUnitAmount = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchasedItemLookup.StandardCost, purchasedItemLookup.LastPurchasedPrice);
                                UnitAmountForeign = defaultUnitAmount;
                                // The home inclusive price is set unrounded after the setter's own
                                // rounded conversion.
                                BusinessObject.UnitAmountInclusive = (defaultUnitAmount / ParentExchangeRate);
                            }
                            else
                            {
                                UnitAmount = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchasedItemLookup.StandardCost, purchasedItemLookup.LastPurchasedPrice);
                            }
                            this.IsTaxExclusive = true;
                        }
                        else
                        {
                            decimal defaultUnitAmount = PurchaseItemLineUtilities.GetUnitPrice(UseInventoryPrice, purchasedItemLookup.StandardCost, purchasedItemLookup.LastPurchasedPrice);
                            if (IsForeignPurchase)
                            {
                                // Here IsServiceType can only be true on an inclusive line, so
                                // non-UAE lines use the default as the inclusive price directly.
                                // Only inclusive UAE lines gross it up with
                                // GetInclusiveUnitAmount.
                                decimal unitAmountForeign = (IsTaxExclusive || IsServiceType) ? defaultUnitAmount : PurchaseItemLineUtilities.GetInclusiveUnitAmount(defaultUnitAmount, TaxCode, TaxService);
                                UnitAmountForeign = unitAmountForeign;
                                if (IsTaxExclusive)
                                {
                                    // This replaces the rounded home price from the setter with an
                                    // unrounded division.
                                    BusinessObject.UnitAmount.Value = unitAmountForeign / ParentExchangeRate;
                                    BusinessObject.UnitAmountInclusive = null;
                                }
                                else
                                {
                                    BusinessObject.UnitAmountInclusive = unitAmountForeign / ParentExchangeRate;
                                }
                            }
                            else
                            {
                                UnitAmount = (IsTaxExclusive || IsServiceType) ? defaultUnitAmount : PurchaseItemLineUtilities.GetInclusiveUnitAmount(defaultUnitAmount, TaxCode, TaxService);
                            }
                        }
                    }
                }
                else
                {
                    // Clearing the item zeros the price, discount and tax code so that the line
                    // carries no leftover item values.
                    BusinessObject.ItemId = null;

                    if (IsForeignPurchase)
                    {
                        UnitAmountForeign = default(decimal);
                    }
                    else
                    {
                        UnitAmount = 0;
                    }
                    PercentDiscount = 0;
                    TaxCode = null;
                }
            }
        }

        public decimal ItemTotal
        {
            get
            {
                return Amount;
            }
            // Setting a total back-calculates the discount from count × unit price; for example, 5
            // × 20 = 100 with a total of 90 gives (100 − 90) / 100 × 100 = 10 percent. With a zero
            // count or price, the discount resets and the total is kept as entered.
            set
            {
                // The count's sign is flipped to match the total's sign, so the derived discount
                // does not come from a ratio of opposite signs.
                if ((UnitCount > decimal.Zero && value < decimal.Zero) || (UnitCount < decimal.Zero && value > decimal.Zero))
                {
                    // This goes through the UnitCount setter, which recomputes Amount; the entered
                    // total overwrites it below.
                    UnitCount = -UnitCount;
                }

                if (UnitCount != 0 && UnitAmount != 0)
                {
                    decimal itemAmount = UnitCount * UnitAmount;
                    // Writing the business object directly avoids the PercentDiscount setter,
                    // which would recompute Amount before the entered total is stored.
                    BusinessObject.PercentDiscount = (itemAmount - value) / itemAmount * 100;
                }
                else
                {
                    PercentDiscount = 0;
                }
                Amount = value;

            }
        }

        /// <summary>
        /// Mirrors ItemTotal in foreign currency and is mapped to TotalAmountForeign.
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
                // Uses the same sign alignment as ItemTotal, flipping the count through its
                // setter.
                if ((UnitCount > decimal.Zero && value < decimal.Zero) || (UnitCount < decimal.Zero && value > decimal.Zero))
                {
                    UnitCount = -UnitCount;
                }

                if (UnitCount != 0 && UnitAmountForeign.GetValueOrDefault() != 0)
                {
                    decimal itemAmount = UnitCount * UnitAmountForeign.GetValueOrDefault();
                    // Same back-calculation in foreign currency; the guard above checks the
                    // foreign unit price, which is the divisor here.
                    BusinessObject.PercentDiscount = (itemAmount - value) / itemAmount * 100;
                }
                else
                {
                    PercentDiscount = 0;
                }
                AmountForeign = value;

            }
        }
        /// <summary>
        /// Plain auto-property with no link to the business object.
        /// </summary>
        public decimal UnitBackOrder { get; set; }

        public UILocationLookup Location { get; set; }

        public decimal ReceiveUnitCount { get; set; }
        #endregion

        /// <summary>
        /// Copies the inherited rules and adds one that applies
        /// CommonBusinessRules.DecimalPrecision to ItemTotal with a parameter value of 2.
        /// ObjectDescriber resolves the property by name.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            List<IUIBusinessRuleDescriptor> rules = new List<IUIBusinessRuleDescriptor>();
            rules.AddRange(uiRules);
            rules.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName<UIPurchaseQuoteItemLine, decimal>(e => e.ItemTotal), "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision", new List<RuleParameter>() { new RuleParameter() { Name = "", Value = "2" } }));
            return rules;
        }

    }
}
