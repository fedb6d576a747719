/*
 * Presents one item line of a sale order to the UI and keeps its unit count, unit price, discount
 * and total consistent, in local and foreign currency and in tax-inclusive and tax-exclusive form.
 * Property setters write to the wrapped ISaleOrderItemLine and recompute dependent values. Count,
 * unit price and discount drive the total, while setting the total works back to the discount or
 * the unit price. Choosing an item fills in location, account, tax code and a starting price,
 * taken from the customer's price level or the enter-sale container, with tax worked out on the
 * item's configured basis. Items taxed on a non-actual price go through the sale order service,
 * which returns a new order that is re-injected into the parent sale. Choosing a time billing
 * activity with a positive id replaces this line in the parent's line list with a time billing
 * line.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Activities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.UI.Model.Facades.Properties;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// The exclusive unit price lives in the business object's UnitAmount field and the inclusive
    /// one in UnitAmountInclusive, each with a foreign twin. The UnitAmount and UnitAmountForeign
    /// properties below pick between these fields by IsTaxExclusive, so most price logic here has
    /// to update both pairs.
    /// </summary>
    public class UISaleOrderItemLine : UISaleOrderFinancialLine, IUIEntity<ISaleOrderItemLine>, IUIItemLine
    {
        /// <summary>
        /// Typed copy of BusinessObject, refreshed in OnBusinessObjectChanged. UnitCount,
        /// PercentDiscount, Date and the Item setter read and write through it, so it must be set
        /// before any of them is used.
        /// </summary>
        private ISaleOrderItemLine _itemLine;
        /// <summary>
        /// Lookups are built lazily from ItemId or LocationId and cached. The ItemId and Item
        /// setters drop or replace them so they never point at a different record than the ids.
        /// </summary>
        private UIItemLookup _itemLookup;
        private UILocationLookup _location;
        private UIItemActivityLookup _itemActivity;
        /// <summary>
        /// Leaves the business object unset, so members that go through _itemLine work only after
        /// an object is injected.
        /// </summary>
        public UISaleOrderItemLine() { }

        public UISaleOrderItemLine(ISaleOrderItemLine saleOrderLine)
            : base(saleOrderLine)
        {
        }

        /// <summary>
        /// Hides the base property with the typed line; the cast yields null if the base holds
        /// another line type.
        /// </summary>
        public new ISaleOrderItemLine BusinessObject
        {
            get { return base.BusinessObject as ISaleOrderItemLine; }
        }

        /// <summary>
        /// Narrows the base method to item lines and passes the object straight through.
        /// </summary>
        public new void InjectBusinessObject(ISaleOrderItemLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void SetupItemLine()
        {
        }

        /// <summary>
        /// Runs the base taxable amount calculation first so the line's amount and tax are current,
        /// then re-derives the unit prices from them.
        /// </summary>
        public override void CalculateTaxableAmount()
        {
            base.CalculateTaxableAmount();
            UpdateUnitAmount();
        }

        /// <summary>
        /// Chooses one of three tax paths. A line with no item, or an item taxed on its actual
        /// price, uses the base calculation. A base-price item with no tax code drops its tax
        /// transaction before the base runs with null. Otherwise tax comes from the item's basis
        /// price through SetTaxNonActualPrice. Unit prices are refreshed afterwards in every case.
        /// </summary>
        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            if (Item == null || Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.None)
            {
                base.CalculateTaxAmount(taxCode);
            }
            else if (taxCode == null)
            {
                BusinessObject.TaxTransaction = null;
                base.CalculateTaxAmount(null);
            }
            else
            {
                SetTaxNonActualPrice(taxCode);
            }
            UpdateUnitAmount();
        }

        private void UpdateUnitAmount()
        {
            // A zero unit price with a non-zero count is back-derived from the total. For example,
            // count 4, Amount 90 and discount 10 give 90 / 4 / 0.9 = 25.
            if (UnitAmount == decimal.Zero && UnitCount != decimal.Zero)
            {
                if (IsForeignSale)
                {
                    UnitAmountForeign = CalcUnitPrice(UnitCount, AmountForeign, BusinessObject.PercentDiscount);
                }
                else
                {
                    UnitAmount = CalcUnitPrice(UnitCount, Amount, BusinessObject.PercentDiscount);
                }
            }

            // Exclusive lines keep no inclusive prices, so both inclusive fields are cleared.
            if (IsTaxExclusive)
            {
                BusinessObject.UnitAmountInclusive = null;
                BusinessObject.UnitAmountInclusiveForeign = null;
            }
            else
            {
                // For inclusive lines the stored exclusive unit price is worked from the business
                // object's own Amount. At 100% discount CalcUnitPrice could only give zero, so
                // this step is skipped.
                if (BusinessObject.UnitCount != decimal.Zero && BusinessObject.PercentDiscount != 100)
                {
                    if (IsForeignSale)
                    {
                        BusinessObject.UnitAmountForeign = CalcUnitPrice(
                            BusinessObject.UnitCount, BusinessObject.AmountForeign.GetValueOrDefault(), BusinessObject.PercentDiscount);
                        // The local unit price is the foreign price divided by the parent exchange
                        // rate; for example, 15 at rate 1.5 gives 10.
                        BusinessObject.UnitAmount.Value = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate);
                    }
                    else
                    {
                        BusinessObject.UnitAmount.Value = CalcUnitPrice(
                            BusinessObject.UnitCount, BusinessObject.Amount.Value, BusinessObject.PercentDiscount);
                    }
                }
                // With no count there is no total to divide. The exclusive price is therefore the
                // inclusive unit price minus one unit's tax, and a line with zero amount and zero
                // price just gets zero fields.
                if (BusinessObject.UnitCount == decimal.Zero)
                {
                    if (Amount == decimal.Zero && UnitAmount == decimal.Zero)
                    {
                        BusinessObject.UnitAmount.Value = 0;
                        if (IsForeignSale)
                        {
                            BusinessObject.UnitAmountForeign = 0;
                        }
                    }
                    else
                    {
                        if (IsForeignSale)
                        {
                            BusinessObject.UnitAmountForeign = RoundingUtility.RoundUnitAmount(UnitAmountForeign.GetValueOrDefault(0) - GetUnitTaxAmount(UnitAmountForeign.GetValueOrDefault(0)));
                            BusinessObject.UnitAmount.Value = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate);
                        }
                        else
                        {
                            BusinessObject.UnitAmount.Value = RoundingUtility.RoundUnitAmount(UnitAmount - GetUnitTaxAmount(UnitAmount));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the tax on one unit price, using today's client date. For items taxed on a base
        /// selling price or on a basis price level, the passed price is ignored: tax is worked from
        /// that other price, using the item's own inclusive flag. Returns 0 when there is no tax
        /// code or no item.
        /// </summary>
        private decimal GetUnitTaxAmount(decimal actual)
        {
            decimal result = 0;
            if (TaxCode != null && Item != null)
            {
                var _actual = actual;

                var _isExclusive = IsTaxExclusive;
                if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.BaseSellingPrice)
                {
                    _actual = Item.SoldItem.BaseSellingPrice.GetValueOrDefault(0);
                    _isExclusive = !Item.SoldItem.IsInclusive;
                }
                else if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.Basisitempricelevel)
                {
                    _actual = Item.GetSoldItemPrice(Item.SoldItem.TaxBasisPriceLevelId, (double)UnitCount);
                    _isExclusive = !Item.SoldItem.IsInclusive;
                }
                ITaxTransaction transaction =
                        TaxService.CreateTaxTransaction(TaxCode.BusinessObject, DateUtility.TodayForClient(), _actual, _isExclusive, true);
                // Foreign sales take the foreign effective tax, others the local one.
                result = IsForeignSale ? transaction.EffectiveTaxAmountForeign : transaction.EffectiveTaxAmount.Value;

                if (TaxCode.CodeType == TaxCodeType.FuelTaxCredits || TaxCode.CodeType == TaxCodeType.FuelTaxCreditsInclusive)
                {
                    // We want to exclude the cents in this
                    result = Math.Round(result, 0);
                }
            }
            return result;
        }

        /// <summary>
        /// Reached only when the item taxes on a non-actual price and a tax code is set, as chosen
        /// in CalculateTaxAmount. For an inclusive item, the basis total is first reduced to its
        /// tax-exclusive basis through the first tax component. The service then sets the tax base
        /// price on this line and returns a new order that replaces the parent's business object.
        /// </summary>
        private void SetTaxNonActualPrice(UITaxCode taxCode)
        {
            bool isExclusive = !Item.SoldItem.IsInclusive;

            // GetTaxAmount returns the line's tax basis total (basis price times count), not a
            // tax.
            decimal actual = GetTaxAmount();

            if (!isExclusive)
            {
                // This tax transaction uses the parent sale's DateOccurred rather than today's
                // date.
                ITaxTransactionComponent taxTransactionComponent =
                    TaxService.CreateTaxTransaction(taxCode.BusinessObject, _parentSale.DateOccurred, actual, false, true)
                              .Component.FirstOrDefault();
                if (taxTransactionComponent != null)
                {
                    actual = taxTransactionComponent.TaxBasisAmount.Value;
                }
            }

            // The service addresses the line by position, so the index is taken from the same
            // Lines list that is passed in.
            int index = _parentSale.BusinessObject.Lines.IndexOf(BusinessObject);
            ISaleOrder saleOrder = SaleOrderService.SetTaxBasePrice(_parentSale.BusinessObject, index, taxCode.BusinessObject, actual);

            // The service returns an order rather than changing this line in place, so the parent
            // is re-injected with it before Amount is adjusted below.
            _parentSale.InjectBusinessObject(saleOrder);

            // For an inclusive line the stored Amount becomes the displayed Amount less its
            // TaxAmount.
            if (!IsTaxExclusive)
            {
                BusinessObject.Amount.Value = Amount - TaxAmount;
            }
        }

        /// <summary>
        /// Builds the basis total as unit basis price times UnitCount; for example, base selling
        /// price 12 and count 5 give 60. In the actual-price mode it is the displayed unit price
        /// times the count.
        /// </summary>
        private decimal GetTaxAmount()
        {
            decimal actual;
            if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.BaseSellingPrice)
            {
                actual = Item.SoldItem.BaseSellingPrice.GetValueOrDefault(0) * UnitCount;
            }
            else if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.Basisitempricelevel)
            {
                decimal bbPrice = Item.GetSoldItemPrice(Item.SoldItem.TaxBasisPriceLevelId, (double)UnitCount);
                actual = bbPrice * UnitCount;
            }
            else
            {
                actual = (UnitAmount * UnitCount);
            }
            return actual;
        }

        /// <summary>
        /// Refreshes the typed cache whenever the wrapped object changes, so _itemLine and
        /// BusinessObject stay the same instance.
        /// </summary>
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            _itemLine = BusinessObject;
        }

        /// <summary>
        /// Runs before IsTaxExclusive changes, while UnitAmount still reads the old field.
        /// Switching to inclusive with no inclusive price stored fills one in. When there is a
        /// count and the discount is not 100, it comes from the tax-inclusive total over the count;
        /// otherwise one unit's tax is added to the exclusive price. Switching to exclusive with no
        /// count does the reverse.
        /// </summary>
        protected override void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
            if (!changeIsExlusiveTo && !BusinessObject.UnitAmountInclusive.HasValue)
            {
                if (BusinessObject.UnitCount != decimal.Zero && BusinessObject.PercentDiscount != 100)
                {
                    if (IsForeignSale)
                    {
                        // A null foreign amount makes this null, which leaves the foreign
                        // inclusive price null.
                        decimal? unitAmount = GetTaxIncAmountForeign(BusinessObject);
                        BusinessObject.UnitAmountInclusiveForeign = unitAmount != null
                           ? (decimal?)CalcUnitPrice(BusinessObject.UnitCount, unitAmount.GetValueOrDefault(), BusinessObject.PercentDiscount)
                           : null;
                        BusinessObject.UnitAmountInclusive = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate);
                    }
                    else
                    {
                        // For example, Amount 100, tax 10, count 2 and no discount give (100 + 10)
                        // / 2 = 55 per unit.
                        BusinessObject.UnitAmountInclusive = CalcUnitPrice(
                            BusinessObject.UnitCount, GetTaxIncAmount(BusinessObject), BusinessObject.PercentDiscount);
                    }
                }
                else if (IsForeignSale)
                {
                    BusinessObject.UnitAmountInclusiveForeign = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault() + GetUnitTaxAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault()));
                    BusinessObject.UnitAmountInclusive = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate);
                }
                else
                {
                    BusinessObject.UnitAmountInclusive = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmount.Value + GetUnitTaxAmount(BusinessObject.UnitAmount.Value));
                }
            }
            else if (changeIsExlusiveTo && UnitCount == decimal.Zero)
            {
                if (IsForeignSale)
                {
                    BusinessObject.UnitAmountForeign = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0) - GetUnitTaxAmount(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0)));
                    BusinessObject.UnitAmount.Value = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate);
                }
                else
                {
                    BusinessObject.UnitAmount.Value = RoundingUtility.RoundUnitAmount(BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) - GetUnitTaxAmount(BusinessObject.UnitAmountInclusive.GetValueOrDefault(0)));
                }
            }

            // The base call comes last so it sees the price fields prepared above.
            base.PreIsTaxExclusiveSet(changeIsExlusiveTo);
        }

        /// <summary>
        /// Sums the basis of every tax component; with no transaction the basis is 0.
        /// </summary>
        protected override decimal GetTaxBasisAmount()
        {
            return TaxTransaction == null ? 0 : TaxTransaction.Component.Sum(x => x.TaxBasisAmount);
        }

        /// <summary>
        /// Line total plus its effective tax, treating a missing tax transaction as zero tax.
        /// </summary>
        internal static decimal GetTaxIncAmount(ISaleOrderFinancialLine line)
        {
            decimal amount = line.Amount.Value;           
            decimal taxAmount = line.TaxTransaction?.EffectiveTaxAmount.Value ?? 0;

            return amount + taxAmount;
        }

        /// <summary>
        /// Lifted decimal addition: a null foreign amount gives null, not the tax alone.
        /// </summary>
        internal static decimal? GetTaxIncAmountForeign(ISaleOrderFinancialLine line)
        {
            decimal? amountForeign = line.AmountForeign;
            decimal foreignTaxAmount = line.TaxTransaction?.EffectiveTaxAmountForeign ?? 0;
            return amountForeign + foreignTaxAmount;
        }

        /// <summary>
        /// Changing the count recomputes the total as count × unit price × (1 − discount / 100);
        /// for example, 3 × 20 with 15% discount gives 51. Foreign sales update the foreign total
        /// instead. Setting the same count does nothing.
        /// </summary>
        public decimal UnitCount
        {
            get { return _itemLine.UnitCount; }
            set
            {
                if (BusinessObject.UnitCount != value)
                {
                    BusinessObject.UnitCount = value;
                    if (IsForeignSale)
                    {
                        AmountForeign = value * UnitAmountForeign.GetValueOrDefault() * (decimal.One - BusinessObject.PercentDiscount / 100);
                    }
                    else
                    {
                        Amount = value * UnitAmount * (decimal.One - BusinessObject.PercentDiscount / 100);
                    }
                }
            }
        }

        /// <summary>
        /// Inverse of the total formula, rounded to 6 places away from zero. A zero count or a 100%
        /// discount would divide by zero, so both return 0.
        /// </summary>
        internal static decimal CalcUnitPrice(decimal unitCount, decimal amount, decimal discount)
        {
            return unitCount == decimal.Zero || discount == 100
                ? decimal.Zero
                : decimal.Round(amount / unitCount / (decimal.One - discount / 100), 6, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Reads and writes the inclusive field on inclusive lines and the exclusive field on
        /// exclusive ones.
        /// </summary>
        public decimal UnitAmount
        {
            get
            {
                return !IsTaxExclusive ?
                    BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) : BusinessObject.UnitAmount.Value;
            }
            set
            {
                if (UnitAmount != value)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmount.Value = value;
                        // A new exclusive price makes any stored inclusive price stale, so it is
                        // cleared.
                        BusinessObject.UnitAmountInclusive = null;
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = value;
                    }
                    // The total is recomputed from the new price. With a zero count that total is
                    // 0, so UpdateUnitAmount then derives the other price field from this one.
                    Amount = UnitCount * value * (decimal.One - BusinessObject.PercentDiscount / 100);
                    if (UnitCount == decimal.Zero)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Foreign counterpart of UnitAmount. On inclusive lines a missing foreign inclusive price
        /// reads as 0; on exclusive lines the value may be null.
        /// </summary>
        public decimal? UnitAmountForeign
        {
            get
            {
                return IsTaxExclusive ?
                BusinessObject.UnitAmountForeign : BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0);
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
                    // When the parent sale has no foreign currency, the foreign price fields are
                    // kept null.
                    if (ParentSale.ForeignCurrencyId == null)
                    {
                        BusinessObject.UnitAmountForeign = null;
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }
                    // Local prices follow the foreign price before the foreign total is
                    // recomputed.
                    CalculateUnitAmountFromUnitAmountForeign();
                    AmountForeign = UnitCount * value.GetValueOrDefault() * (decimal.One - BusinessObject.PercentDiscount / 100);
                    if (UnitCount == decimal.Zero)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Derives the local unit price from the foreign one by dividing by the parent exchange
        /// rate, rounded to 6 places; for example, 15 at rate 1.5 gives 10. It then notifies
        /// bindings that UnitAmount changed. Local sales are left untouched.
        /// </summary>
        public void CalculateUnitAmountFromUnitAmountForeign()
        {
            if (!IsForeignSale)
            {
                return;
            }
            if (IsTaxExclusive)
            {
                BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                BusinessObject.UnitAmountInclusive = null;
            }
            else
            {
                BusinessObject.UnitAmountInclusive = decimal.Round(
                    BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
            }
            InvokeUIPropertyChanged("UnitAmount");
        }

        /// <summary>
        /// Reads back rounded to 2 places while the full value stays stored, so a derived 33.3333
        /// reads as 33.33. A change recomputes the total only when there is a count.
        /// </summary>
        [BusinessEntityPropertyMapping("PercentDiscount")]
        public decimal PercentDiscount
        {
            get { return decimal.Round(_itemLine.PercentDiscount, 2); }
            set
            {
                if (_itemLine.PercentDiscount != value)
                {
                    _itemLine.PercentDiscount = value;
                    if (UnitCount != decimal.Zero)
                    {
                        if (IsForeignSale)
                        {
                            AmountForeign = UnitCount * UnitAmountForeign.GetValueOrDefault(0) * (decimal.One - value / 100);
                        }
                        else
                        {
                            Amount = UnitCount * UnitAmount * (decimal.One - value / 100);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These overrides only carry the mapping attributes; the behaviour is the base class's.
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
        /// Built lazily from ItemId and cached until ItemId or this setter changes it.
        /// </summary>
        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemLookup Item
        {
            get
            {
                if (_itemLookup == null && ItemId.HasValue)
                {
                    _itemLookup = BuildLookup<UIItemLookup, IItemLookup>(ItemId);
                }
                return _itemLookup;
            }
            set
            {
                // ItemId is written through _itemLine directly, which bypasses the ItemId setter's
                // cache clearing, so the new lookup stays cached.
                _itemLookup = value;

                if (value != null)
                {
                    _itemLine.ItemId = value.Id;
                    // Inventoried items get a location: the item's default sell location when the
                    // context is multi-location, otherwise the parent context's default. Other
                    // items get none. The cached location is dropped so it is rebuilt from the new
                    // id.
                    _itemLine.LocationId = _itemLookup.IsInventoried
                                               ? (Context.IsMultiLocation ? _itemLookup.BusinessObject.DefaultSellLocationId : ParentContext.GetDefaultLocationId())
                                               : (int?)null;
                    _location = null;
                    DefaultDescription = value.SalesPurchaseDescription;
                    BusinessObject.AccountId = value.BusinessObject.IncomeAccountId;
                    // The price is zeroed before the tax code and the customer price are applied.
                    if (IsForeignSale)
                    {
                        UnitAmountForeign = 0;
                    }
                    else
                    {
                        UnitAmount = decimal.Zero;
                    }

                    if (value.SoldItem != null)
                    {
                        // The item's sell tax code comes first and is replaced by the customer's
                        // tax code when there is one.
                        TaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(value.SoldItem.SellTaxCodeId);
                    }

                    if (ParentSale != null && ParentSale.Card != null)
                    {
                        ICustomerSellingDetailsLookup customer = ParentSale.CustomerSellingDetails;
                        if (customer != null)
                        {
                            if (ParentSale.CustomerTaxCode != null)
                            {
                                TaxCode = ParentSale.CustomerTaxCode;
                            }

                            // [Container] Get the Sold Unit Price if available
                            decimal sellingPrice;
                            // A sale container from the enter-sale context can supply the unit
                            // price and the tax basis price, overriding the price levels.
                            ISaleContainer saleContainer = null;
                            var enterSaleContext = this.Context as EnterSaleContext;
                            if (enterSaleContext != null)
                                saleContainer = enterSaleContext.GetContainerObject();

                            if ((saleContainer != null) && (saleContainer.SoldUnitPrice != null))
                            {
                                sellingPrice = saleContainer.SoldUnitPrice.GetValueOrDefault();
                            }
                            else
                            {
                                // Without a container price, the price comes from the customer's
                                // price level for the current unit count.
                                sellingPrice = value.GetSoldItemPrice(customer.PriceLevelId, (double)UnitCount);
                            }

                            decimal exclusivePrice = sellingPrice;
                            decimal inclusivePrice = sellingPrice;
                            // Tax on the basis price splits the selling price into exclusive and
                            // inclusive forms. An inclusive item selling at 110 with tax 10 gives
                            // exclusive 100 and inclusive 110; an exclusive item at 100 with tax
                            // 10 gives 100 and 110. When the basis differs from the selling price,
                            // the basis price's tax is still the one applied.
                            if (TaxCode != null && value.SoldItem != null)
                            {
                                bool _isExclusive = !value.SoldItem.IsInclusive;
                                decimal actual = sellingPrice;
                                if (value.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.BaseSellingPrice)
                                {
                                    actual = value.SoldItem.BaseSellingPrice.GetValueOrDefault(0);
                                }
                                else if (value.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.Basisitempricelevel)
                                {
                                    // [Container] Use TaxBasicPrice if container has a value
                                    if ((saleContainer != null) && saleContainer.TaxBasicPrice.HasValue)
                                    {
                                        actual = saleContainer.TaxBasicPrice.GetValueOrDefault();
                                    }
                                    else
                                    {
                                        actual = value.GetSoldItemPrice(value.SoldItem.TaxBasisPriceLevelId, (double)UnitCount);
                                    }
                                }
                                IAmount taxAmount =
                                    TaxService.CreateTaxTransaction(TaxCode.BusinessObject, DateUtility.TodayForClient(), actual, _isExclusive, true).
                                            EffectiveTaxAmount;
                                exclusivePrice = _isExclusive ? sellingPrice : sellingPrice - taxAmount.Value;
                                inclusivePrice = _isExclusive ? sellingPrice + taxAmount.Value : sellingPrice;
                            }

                            if (IsForeignSale)
                            {
                                // With ItemValueAsForeign the item price is taken as already
                                // foreign. Otherwise it is converted by multiplying by the parent
                                // exchange rate, so 10 at rate 1.5 becomes 15.
                                UnitAmountForeign = Context.Config.ItemValueAsForeign ? IsTaxExclusive ? exclusivePrice : inclusivePrice : 
                                                       decimal.Round((IsTaxExclusive ? exclusivePrice : inclusivePrice) * ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                UnitAmount = IsTaxExclusive ? exclusivePrice : inclusivePrice;
                            }
                        }
                        // The customer's volume discount is set after the price, so the total is
                        // recomputed with both.
                        PercentDiscount = customer != null ? (decimal)customer.VolumeDiscount : 0;
                    }
                    else
                    {
                        PercentDiscount = 0;
                    }
                }
                else
                {
                    // Clearing the item resets location, price, discount and tax code.
                    BusinessObject.ItemId = null;
                    Location = null;
                    if (IsForeignSale)
                    {
                        UnitAmountForeign = 0;
                    }
                    else
                    {
                        UnitAmount = decimal.Zero;
                    }
                    PercentDiscount = decimal.Zero;
                    TaxCode = null;
                }

            }
        }

        public string ItemDescription
        {
            get { return (Item != null ? Item.ItemDescription : string.Empty); }
        }

        /// <summary>
        /// ItemTotal is the line Amount. Setting it works back to the sign of the count and to
        /// either the unit price or the discount.
        /// </summary>
        public decimal ItemTotal
        {
            get
            {
                return Amount;
            }
            set
            {
                // A total of the opposite sign flips the sign of the count; for example, count 2
                // with a total of −50 makes the count −2.
                if ((UnitCount < 0 && value > 0) || (UnitCount > 0 && value < 0))
                {
                    UnitCount = -UnitCount;
                }
                // When the count or the unit price is zero nothing is derived, and only Amount is
                // set.
                if (UnitCount != 0 && UnitAmount != 0)
                {
                    // In the extended service layout the total sets the unit price directly as
                    // |total / count|; for example, 90 over 4 gives 22.5.
                    if (ParentSale != null && ParentSale.EnterSalesLayoutType == LayoutType.ExtendedService)
                    {
                        if (IsTaxExclusive)
                        {
                            BusinessObject.UnitAmount.Value = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                        }
                    }
                    else
                    {
                        // Otherwise the unit price stays and the difference becomes a discount.
                        // Count 4 at 25 gives 100, so a total of 90 means (100 − 90) / 100 × 100 =
                        // 10%. Setting PercentDiscount recomputes Amount, which the last line then
                        // overwrites with the exact value.
                        decimal _originalTotal = UnitCount * UnitAmount;
                        PercentDiscount = ((_originalTotal - value) / _originalTotal) * 100;
                    }
                }
                Amount = value;
            }
        }

        /// <summary>
        /// Foreign counterpart of ItemTotal, mapped to TotalAmountForeign; the same sign, unit
        /// price and discount rules apply to the foreign fields.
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
                if ((UnitCount < 0 && value > 0) || (UnitCount > 0 && value < 0))
                {
                    UnitCount = -UnitCount;
                }
                if (UnitCount != 0 && UnitAmountForeign.GetValueOrDefault() != 0)
                {
                    if (ParentSale != null && ParentSale.EnterSalesLayoutType == LayoutType.ExtendedService)
                    {
                        if (IsTaxExclusive)
                        {
                            // This branch writes the foreign unit price fields with a value worked
                            // from the foreign total.
                            BusinessObject.UnitAmountForeign = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusiveForeign = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                        }
                        // The local unit price is re-derived from the new foreign one.
                        CalculateUnitAmountFromUnitAmountForeign();
                    }
                    else
                    {
                        decimal _originalTotal = UnitCount * UnitAmountForeign.GetValueOrDefault();
                        PercentDiscount = ((_originalTotal - value) / _originalTotal) * 100;
                    }
                }
                AmountForeign = value;
            }
        }

        /// <summary>
        /// Held only on this object; it is not written to the business object.
        /// </summary>
        public decimal UnitBackOrder { get; set; }

        [BusinessEntityPropertyMapping("LocationId")]
        public UILocationLookup Location
        {
            // Built lazily from LocationId; a LocationId of 0 is treated like no location.
            get
            {
                if (_location == null)
                {
                    if (BusinessObject.LocationId != null && BusinessObject.LocationId != 0)
                    {
                        _location = (UILocationLookup)BuildLookup<UILocationLookup, ILocationLookup>(BusinessObject.LocationId);
                    }
                }

                return _location;
            }
            set
            {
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

        public DateTime? Date
        {
            get { return _itemLine.Date; }
            // The kind is set to Unspecified before the date is stored.
            set { _itemLine.Date = DateUtility.ToKind(value, DateTimeKind.Unspecified); }
        }

        /// <summary>
        /// Item Id of the time billing sale item if it is chosen.
        /// Otherwise the line includes the account, therefore its sale item id.
        /// Item Id of the inventory item if the line is for an inventory item.
        /// Setting the ItemId reset the associated time billing sale item (ItemActivity facade) and inventory item (Item facade)
        ///     If there is an inconsistency.
        /// </summary>
        public int? ItemId
        {
            get
            {
                return BusinessObject.ItemId;
            }
            set
            {
                // Cached lookups whose id no longer matches are dropped so their getters rebuild
                // them from the new id.
                if (_itemActivity != null && _itemActivity.Id != value) _itemActivity = null;
                if (_itemLookup != null && _itemLookup.Id != value) _itemLookup = null;
                BusinessObject.ItemId = value;
            }
        }

        /// <summary>
        /// Shares the ItemId mapping with Item, reading the same id as a time billing sale item.
        /// </summary>
        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemActivityLookup ItemActivity
        {
            get 
            {
                if (_itemActivity == null && ItemId.HasValue)
                {
                    _itemActivity = BuildUIObject<IItemActivityLookup, UIItemActivityLookup>(ItemActivityLookupService.GetTimeBillingSaleItemLookupById(ItemId.Value));
                }
                return _itemActivity;
            }
            set
            {
                if (_itemActivity == value) return;

                _itemActivity = value;
                if (_itemActivity == null) return;

                // A non-positive activity id is negated into ItemId, and the item is looked up and
                // assigned, which runs the Item setter's defaults.
                if (_itemActivity.Id <= 0)
                {
                    ItemId = -_itemActivity.Id;
                    Item = BuildLookup<UIItemLookup, IItemLookup>(ItemId);
                }
                else
                {
                    // A positive id needs a time billing line. A new one replaces this line at the
                    // same position in the parent's Lines and copies from this line. ResetBindings
                    // makes bound views show the swap.
                    var timeBillingLine = BuildUIObject<ISaleOrderTimeBillingLine, UISaleOrderTimeBillingLine>(SaleOrderService.GetNewTimeBillingLine());
                    // The position is the count of lines before the first one wrapping this
                    // business object.
                    int insertItemAt = ParentSale.Lines.TakeWhile(item => !item.BusinessObject.Equals(BusinessObject)).Count();

                    timeBillingLine.InjectParentUIOrder(ParentSale);
                    ParentSale.Lines[insertItemAt] = timeBillingLine;
                    timeBillingLine.CopyFromItemLine(this);

                    ParentSale.Lines.ResetBindings();
                }
            }
        }

        /// <summary>
        /// Takes over a time billing line only when its activity id is negative; all other lines
        /// are ignored. ItemActivity is assigned first, which sets the item and its default prices.
        /// The date (when set), the job and the count are then copied, and the count recomputes the
        /// total.
        /// </summary>
        public void CopyFromTimeBillingLine(UISaleOrderTimeBillingLine line)
        {
            if (line == null)
            {
                return;
            }
            if (line.ItemActivity == null)
            {
                return;
            }
            if (line.ItemActivity.Id >= 0)
            {
                return;
            }
            ItemActivity = line.ItemActivity;
            if (line.Date != null)
            {
                Date = line.Date;
            }
            Job = line.Job;
            UnitCount = line.UnitCount;
        }

        /// <summary>
        /// Each service is fetched from the context on every access rather than cached.
        /// </summary>
        private IPresentationLookupService ItemActivityLookupService
        {
            get { return Context.CreateService<IPresentationLookupService>(false); }
        }

        public ISaleOrderService SaleOrderService
        {
            get { return Context.CreateService<ISaleOrderService>(false); }
        }
        private ITaxServiceLocal TaxService
        {
            get { return Context.CreateService<ITaxServiceLocal>(false); }
        }

        #region BusinessRules

        /// <summary>
        /// Adds a DecimalPrecision rule on ItemTotal, with parameter value 2, to the inherited
        /// rules.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var rules = new List<IUIBusinessRuleDescriptor>();
            rules.AddRange(uiRules);
            rules.Add(new UIBusinessRuleDescriptor(GetType(),
                                                 ObjectDescriber
                                                     .GetName
                                                   <UISaleOrderItemLine, decimal>(
                                                       e => e.ItemTotal),
                                                 "CommonBusinessRules.DecimalPrecision",
                                                 "CommonBusinessRules.DecimalPrecision",
                                                 new List<RuleParameter>() {
                                                                                                                                    new RuleParameter{Name = "", Value = "2"}
                                                                                                                                }));
            return rules;
        }

        #endregion
    }
}
