/*
 * Presents one item line of a sales quote to the UI by wrapping an ISaleQuoteItemLine business
 * object and keeping its unit count, unit price, discount and line total in step as any of them is
 * edited. Edits to count, price or discount recompute the total as count × price × (1 −
 * discount/100). Edits to the total recompute the discount instead, or the unit price in the
 * Professional layout. Prices are held in separate exclusive and inclusive fields, in local and
 * foreign currency, and foreign values become local by dividing by the parent's exchange rate.
 * Choosing an item fills in the description, income account, tax code, customer price and volume
 * discount, while choosing an activity with a positive id replaces the line in the parent quote
 * with a time billing line.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Huxley.Presentation.API.PresentationEntities;
    using Huxley.UI.API.Base;
    using Huxley.UI.Framework.BusinessRules;
    using Huxley.UI.Model.Context;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Enums;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
    using VALNEVIK.Huxley.UI.Model.Facades.Locations;
    using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
    using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.Utilities;
    using VALNEVIK.Huxley.Utilities.Reflection;

    /// <summary>
    /// Sales Quote Item Line
    /// </summary>
    public class UISaleQuoteItemLine : UISaleQuoteFinancialLine, IUIItemLine, IUIObject<ISaleQuoteItemLine>
    {
        /// <summary>
        /// Cached item lookup. Item builds it lazily from ItemId, and the ItemId setter drops it
        /// when its id no longer matches.
        /// </summary>
        private UIItemLookup _itemLookup;
        /// <summary>
        /// Cached activity lookup. ItemActivity builds it lazily, and the ItemId setter drops it
        /// when its id no longer matches.
        /// </summary>
        private UIItemActivityLookup _itemActivity;

        /// <summary>
        /// Allow for testability.
        /// </summary>
        public UISaleQuoteItemLine()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UISaleQuoteItemLine" /> class.
        /// </summary>
        /// <param name="saleQuoteLine">The sale quote line.</param>
        public UISaleQuoteItemLine(ISaleQuoteItemLine saleQuoteLine)
            : base(saleQuoteLine)
        {
        }

        /// <summary>
        /// Gets the business object.
        /// </summary>
        /// <value>The business object.</value>
        public new ISaleQuoteItemLine BusinessObject
        {
            // Explicit cast of the inherited object; it throws if the injected object does not
            // implement ISaleQuoteItemLine.
            get { return (ISaleQuoteItemLine)base.BusinessObject; }
        }

        /// <summary>
        /// Gets or sets the unit count.
        /// </summary>
        /// <value>The unit count.</value>
        public decimal UnitCount
        {
            get
            {
                return BusinessObject.UnitCount;
            }

            set
            {
                // Only a real change recomputes the total, so assigning the same count again
                // leaves a hand-edited total alone.
                if (BusinessObject.UnitCount != value)
                {
                    BusinessObject.UnitCount = value;
                    // At exactly 100% discount the total is set straight to 0 instead of being
                    // computed.
                    if (BusinessObject.PercentDiscount != 100)
                    {
                        if (IsForeignSale)
                        {
                            // Example: count 3, foreign unit price 10 and discount 20 give 3 × 10
                            // × 0.8 = 24. A null foreign price counts as 0.
                            AmountForeign = value * UnitAmountForeign.GetValueOrDefault() * (1 - (BusinessObject.PercentDiscount / 100));
                        }
                        else
                        {
                            // UnitAmount returns the exclusive or the inclusive price depending on
                            // the line's tax mode, so the total follows that mode.
                            Amount = value * UnitAmount * (1 - (BusinessObject.PercentDiscount / 100));
                        }
                    }
                    else
                    {
                        if (IsForeignSale)
                        {
                            AmountForeign = 0;
                        }
                        else
                        {
                            Amount = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the unit amount.
        /// </summary>
        /// <value>The unit amount.</value>
        public decimal UnitAmount
        {
            get
            {
                // In exclusive mode this reads the exclusive field through its .Value wrapper. In
                // inclusive mode it reads the inclusive field, where null reads as 0.
                return IsTaxExclusive ? BusinessObject.UnitAmount.Value : (BusinessObject.UnitAmountInclusive ?? 0);
            }

            set
            {
                // The comparison uses the mode-dependent getter, so writing the price that is
                // already shown does nothing.
                if (UnitAmount != value)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmount.Value = value;
                        // Clearing the inclusive price marks it as stale. PreIsTaxExclusiveSet
                        // rebuilds it from the exclusive data on the next switch to inclusive
                        // mode.
                        BusinessObject.UnitAmountInclusive = null;
                    }
                    else
                    {
                        // In inclusive mode only the inclusive field is written here.
                        // UpdateUnitAmount, which the tax hooks call, derives the exclusive field
                        // from it.
                        BusinessObject.UnitAmountInclusive = value;
                    }

                    // The total is always recomputed in local currency here, even on a foreign
                    // sale. Example: count 2, price 15 and discount 10 give 27.
                    Amount = UnitCount * value * (1 - (BusinessObject.PercentDiscount / 100));
                    // With a zero count the product above is 0, so UpdateUnitAmount is asked to
                    // derive the exclusive price by subtracting unit tax from the inclusive one.
                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the unit amount foreign.
        /// </summary>
        /// <value>The unit amount foreign.</value>
        public decimal? UnitAmountForeign
        {
            get
            {
                // The ?? binds tighter than ?:, so only the inclusive branch turns null into 0. In
                // exclusive mode a null foreign price comes back as null.
                return IsTaxExclusive ? BusinessObject.UnitAmountForeign : BusinessObject.UnitAmountInclusiveForeign ?? 0;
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

                    // When the parent sale has no foreign currency, both foreign fields are wiped
                    // right after being written, so a foreign price is kept only on
                    // foreign-currency sales.
                    if (ParentSale.ForeignCurrencyId == null)
                    {
                        BusinessObject.UnitAmountForeign = null;
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }

                    // The local price is derived from the new foreign price before the foreign
                    // total is recomputed.
                    CalculateUnitAmountFromUnitAmountForeign();
                    // The foreign total uses the assigned value, with null treated as 0.
                    AmountForeign = UnitCount * value.GetValueOrDefault() * (1 - (BusinessObject.PercentDiscount / 100));
                    if (UnitCount == 0)
                    {
                        UpdateUnitAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the unit amount from UnitAmountForeign.
        /// </summary>
        public void CalculateUnitAmountFromUnitAmountForeign()
        {
            // Does nothing for local-currency sales, so the local price is never overwritten from
            // an absent foreign price.
            if (!this.IsForeignSale)
            {
                return;
            }

            if (IsTaxExclusive)
            {
                // Example: foreign price 50 at exchange rate 1.25 gives a local price of 40.
                // Results keep six decimals and round midpoints away from zero.
                this.BusinessObject.UnitAmount.Value =
                    decimal.Round(
                        this.BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                this.BusinessObject.UnitAmountInclusive = null;
            }
            else
            {
                this.BusinessObject.UnitAmountInclusive =
                    decimal.Round(
                        this.BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
            }

            // The notification uses the UnitAmount name because the fields written here back that
            // property, not the foreign one.
            this.InvokeUIPropertyChanged("UnitAmount");
        }

        /// <summary>
        /// Gets or sets the percent discount.
        /// </summary>
        /// <value>The percent discount.</value>
        [BusinessEntityPropertyMapping("PercentDiscount")]
        public decimal PercentDiscount
        {
            get
            {
                // The displayed value is rounded to two decimals with the default banker's
                // rounding. Every calculation in this class reads the unrounded stored discount.
                return decimal.Round(BusinessObject.PercentDiscount, 2);
            }

            set
            {
                // The comparison is against the unrounded stored value, not the rounded getter.
                if (BusinessObject.PercentDiscount != value)
                {
                    BusinessObject.PercentDiscount = value;
                    // With a zero count the total is left unchanged, so a total entered without a
                    // count is not wiped out by a discount change.
                    if (UnitCount != 0)
                    {
                        if (IsForeignSale)
                        {
                            // Example: count 4, foreign price 25 and discount 10 give 4 × 25 × 0.9
                            // = 90.
                            AmountForeign = UnitCount * UnitAmountForeign.GetValueOrDefault(0) * (1 - (value / 100));
                        }
                        else
                        {
                            Amount = UnitCount * UnitAmount * (1 - (value / 100));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the tax code.
        /// </summary>
        /// <value>The tax code.</value>
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public override UITaxCode TaxCode
        {
            get
            {
                // The getter and setter pass straight to the base. The override only adds mappings
                // to the tax transaction's TaxCode and Component.
                return base.TaxCode;
            }

            set
            {
                base.TaxCode = value;
            }
        }

        /// <summary>
        /// Gets the amount.
        /// </summary>
        /// <value>The amount.</value>
        [BusinessEntityPropertyMapping("Amount")]
        public override decimal Amount
        {
            get
            {
                // Pass-through override whose only purpose is the Amount mapping attribute.
                return base.Amount;
            }

            set
            {
                base.Amount = value;
            }
        }

        /// <summary>
        /// Gets the item selection.
        /// </summary>
        /// <value>The item selection.</value>
        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemLookup Item
        {
            get
            {
                // The lookup is built only on first read with a non-null ItemId. While ItemId is
                // null the getter returns null and tries again on every read.
                if (_itemLookup == null)
                {
                    if (ItemId != null)
                    {
                        _itemLookup = BuildLookup<UIItemLookup, IItemLookup>(ItemId);
                    }
                }

                return _itemLookup;
            }

            set
            {
                // The cache is set first, so reads of Item during the pricing steps below see the
                // new lookup.
                _itemLookup = value;
                if (value != null)
                {
                    // The id is written to the business object directly, not through ItemId, so
                    // the cached activity is not cleared here.
                    BusinessObject.ItemId = value.Id;
                    DefaultDescription = value.SalesPurchaseDescription;
                    BusinessObject.AccountId = value.BusinessObject.IncomeAccountId;
                    // The price is zeroed first. If there is no parent card or no customer selling
                    // details, the line keeps a zero price.
                    if (IsForeignSale)
                    {
                        UnitAmountForeign = 0;
                    }
                    else
                    {
                        UnitAmount = 0;
                    }

                    // The item's sell tax code is the default. A customer tax code on the parent
                    // sale replaces it further down.
                    if (value.SoldItem != null)
                    {
                        TaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(value.SoldItem.SellTaxCodeId);
                    }

                    // Customer pricing and discount apply only when the parent sale has a card.
                    // Otherwise the discount is reset to 0.
                    if (ParentSale != null && ParentSale.Card != null)
                    {
                        var customerSelling = ParentSale.CustomerSellingDetails;
                        if (customerSelling != null)
                        {
                            if (ParentSale.CustomerTaxCode != null)
                            {
                                TaxCode = ParentSale.CustomerTaxCode;
                            }

                            decimal sellingPrice;
                            ISaleContainer container = null;
                            var context = Context as EnterSaleContext;
                            if (context != null)
                            {
                                container = context.GetContainerObject();
                            }

                            // A unit price supplied by the enter-sale container takes priority
                            // over looking up the item's price for the customer's price level.
                            if (container != null && container.SoldUnitPrice != null)
                            {
                                sellingPrice = container.SoldUnitPrice ?? 0;
                            }
                            else
                            {
                                // The price level lookup uses the current unit count as the
                                // quantity, converted to double.
                                sellingPrice = value.GetSoldItemPrice(customerSelling.PriceLevelId, (double)UnitCount);
                            }

                            var soldPriceWithoutTaxAmount = sellingPrice;
                            var soldPriceWithTaxAmount = sellingPrice;
                            // The selling price is split into with-tax and without-tax versions.
                            // Without a tax code or sold-item data, both equal the raw selling
                            // price.
                            if (TaxCode != null && value.SoldItem != null)
                            {
                                var priceIsExclusive = !value.SoldItem.IsInclusive;
                                var finalTaxableBasePrice = sellingPrice;

                                // The tax basis depends on CalculateSalesTaxOn. BasePrice uses the
                                // item's base selling price. OtherBasePrice uses the container's
                                // tax price or the tax-basis price level. Any other setting keeps
                                // the selling price.
                                if (value.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.BasePrice)
                                {
                                    finalTaxableBasePrice = value.SoldItem.BaseSellingPrice ?? 0;
                                }
                                else if (value.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.OtherBasePrice)
                                {
                                    finalTaxableBasePrice = container != null && container.TaxBasicPrice != null
                                                                          ? container.TaxBasicPrice ?? 0
                                                                          : value.GetSoldItemPrice(value.SoldItem.TaxBasisPriceLevelId, (double)UnitCount);
                                }

                                // Tax is computed on the chosen basis for today's client date and
                                // is then added to, or taken from, the selling price. Example: an
                                // inclusive price of 110 with tax 10 gives 100 without tax and 110
                                // with tax.
                                var taxAmount = TaxService.CreateTaxTransaction(TaxCode.BusinessObject, DateUtility.TodayForClient(), finalTaxableBasePrice, priceIsExclusive).EffectiveTaxAmount;
                                soldPriceWithoutTaxAmount = priceIsExclusive ? sellingPrice : sellingPrice - taxAmount.Value;
                                soldPriceWithTaxAmount = priceIsExclusive ? sellingPrice + taxAmount.Value : sellingPrice; 
                            }

                            // The version that matches the line's current tax mode is used.
                            var finalSoldItemPrice = IsTaxExclusive ? soldPriceWithoutTaxAmount : soldPriceWithTaxAmount;
                            if (IsForeignSale)
                            {
                                // When ItemValueAsForeign is set, the price is taken as already
                                // foreign. Otherwise it is multiplied by the exchange rate and
                                // rounded, so 40 at rate 1.25 becomes 50.
                                decimal? finalSoldItemPriceForeign = Context.Config.ItemValueAsForeign
                                    ? (decimal?)finalSoldItemPrice
                                    : RoundingUtility.Round(finalSoldItemPrice * ParentExchangeRate);
                                // Going through the property also updates the local price and the
                                // foreign total.
                                UnitAmountForeign = finalSoldItemPriceForeign;
                            }
                            else
                            {
                                UnitAmount = finalSoldItemPrice;
                            }
                        }

                        // The discount is set after the price, so its setter recomputes the total
                        // with both values when the count is nonzero. Without selling details it
                        // is 0.
                        PercentDiscount = customerSelling != null ? (decimal)customerSelling.VolumeDiscount : 0;
                    }
                    else
                    {
                        PercentDiscount = 0;
                    }
                }
                else
                {
                    // Clearing the item resets the location, price, discount and tax code. The
                    // cached lookup is already null from the assignment above.
                    BusinessObject.ItemId = null;
                    Location = null;
                    if (IsForeignSale)
                    {
                        UnitAmountForeign = 0;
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

        /// <summary>
        /// Gets the item description.
        /// </summary>
        /// <value>The item description.</value>
        public string ItemDescription
        {
            get
            {
                // Reading this can trigger a lookup build through Item. It returns an empty string
                // when there is no item.
                return Item != null ? Item.ItemDescription : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the item total.
        /// </summary>
        /// <value>The item total.</value>
        public decimal ItemTotal
        {
            get
            {
                return Amount;
            }

            set
            {
                // The count takes the sign of the entered total. For example, count 2 with a total
                // of −30 becomes −2. A zero total or zero count leaves the sign alone.
                if ((UnitCount < 0 && value > 0) || (UnitCount > 0 && value < 0))
                {
                    UnitCount = -UnitCount;
                }

                // With a zero count or zero price there is nothing to back-calculate, so only the
                // total is stored.
                if (UnitCount != 0 && UnitAmount != 0)
                {
                    // In the Professional layout the unit price is back-calculated from the total.
                    // A total of −30 over −2 units gives 15; Abs keeps the price positive. The
                    // fields are written directly, so no total is recomputed.
                    if (ParentSale != null && ParentSale.EnterSalesLayoutType == LayoutType.Professional)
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
                        // In other layouts the discount absorbs the difference. Example: count 3
                        // at price 10 is 30, and a typed total of 24 gives (30 − 24) / 30 × 100 =
                        // 20%.
                        var curAmount = UnitCount * UnitAmount;
                        PercentDiscount = ((curAmount - value) / curAmount) * 100;
                    }
                }

                // The final assignment stores the entered total exactly, replacing whatever the
                // count and discount setters computed along the way.
                Amount = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreign item total.
        /// </summary>
        /// <value>The foreign item total.</value>
        [BusinessEntityPropertyMapping("TotalAmountForeign")]
        public decimal ItemTotalForeign
        {
            get
            {
                return AmountForeign;
            }

            set
            {
                // Same sign rule as ItemTotal, applied to the foreign total.
                if ((UnitCount < 0 && value > 0) || (UnitCount > 0 && value < 0))
                {
                    UnitCount = -UnitCount;
                }

                // A null foreign price counts as 0 and skips the back-calculation.
                if (UnitCount != 0 && UnitAmountForeign.GetValueOrDefault() != 0)
                {
                    if (ParentSale != null && ParentSale.EnterSalesLayoutType == LayoutType.Professional)
                    {
                        if (IsTaxExclusive)
                        {
                            // In the Professional layout the foreign total is divided by the count
                            // and written to the foreign price fields.
                            BusinessObject.UnitAmountForeign = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            // The inclusive foreign price gets the same per-unit back-calculation.
                            BusinessObject.UnitAmountInclusiveForeign = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                        }

                        // The local price is derived from the foreign price just written.
                        CalculateUnitAmountFromUnitAmountForeign();
                    }
                    else
                    {
                        // Example: count 5 at foreign price 8 is 40, and a total of 30 gives a
                        // discount of 25%.
                        var curAmount = UnitCount * UnitAmountForeign.GetValueOrDefault();
                        PercentDiscount = ((curAmount - value) / curAmount) * 100;
                    }
                }

                // The entered foreign total is stored exactly, replacing the value the discount
                // setter computed.
                AmountForeign = value;
            }
        }
        
        /// <summary>        
        /// Gets or sets the unit back order.
        /// </summary>     
        /// <value>The unit back order.</value>
        public decimal UnitBackOrder { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public UILocationLookup Location { get; set; }

        /// <summary>
        /// Gets the item activity lookup.
        /// </summary>
        /// <value>The item activity lookup.</value>
        private IPresentationLookupService ItemActivityLookupService
        {
            get
            {
                // Each read resolves the service from the context; nothing is cached in this
                // class.
                return Context.CreateService<IPresentationLookupService>(false);
            }
        }

        /// <summary>
        /// Gets the sale quote service.
        /// </summary>
        /// <value>The sale quote service.</value>
        public ISaleQuoteService SaleQuoteService
        {
            get
            {
                // Each read resolves the service from the context; it is used for new time billing
                // lines and for base-price tax updates.
                return Context.CreateService<ISaleQuoteService>(false);
            }
        }

        /// <summary>
        /// Gets the card service.
        /// </summary>
        /// <value>The card service.</value>
        private ICardService CardService
        {
            get
            {
                // Each read resolves the service from the context.
                return Context.CreateService<ICardService>(false);
            }
        }

        /// <summary>
        /// Gets the tax service.
        /// </summary>
        /// <value>The tax service.</value>
        private ITaxServiceLocal TaxService
        {
            get
            {
                // Each read resolves the service from the context; it builds tax transactions for
                // the pricing and tax helpers.
                return Context.CreateService<ITaxServiceLocal>(false);
            }
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime? Date
        {
            get
            {
                return BusinessObject.Date;
            }

            set
            {
                BusinessObject.Date = value;
            }
        }

        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        /// <value>The item id.</value>
        public int? ItemId
        {
            get
            {
                return BusinessObject.ItemId;
            }

            set
            {
                // Any cached lookup whose id differs from the new id is dropped, so Item and
                // ItemActivity rebuild on their next read.
                if (_itemActivity != null)
                {
                    if (_itemActivity.Id != value)
                    {
                        _itemActivity = null;
                    }
                }

                if (_itemLookup != null)
                {
                    if (_itemLookup.Id != value)
                    {
                        _itemLookup = null;
                    }
                }

                BusinessObject.ItemId = value;
            }
        }

        /// <summary>
        /// Gets or sets the item activity.
        /// </summary>
        /// <value>The item activity.</value>
        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemActivityLookup ItemActivity
        {
            get
            {
                if (_itemActivity == null)
                {
                    // The activity is looked up as a time-billing sale item by ItemId. It is null
                    // when there is no item id.
                    _itemActivity = ItemId != null
                        ? BuildUIObject<IItemActivityLookup, UIItemActivityLookup>(ItemActivityLookupService.GetTimeBillingSaleItemLookupById(ItemId.Value))
                        : null;
                }

                return _itemActivity;
            }

            set
            {
                // Assigning the instance that is already cached does nothing.
                if (_itemActivity == value)
                {
                    return;
                }
                
                _itemActivity = value;
                if (_itemActivity != null)
                {
                    // An id of zero or below is treated as an item whose id is the negated value,
                    // so −42 selects item 42. The Item setter then runs its full pricing setup and
                    // the line stays an item line.
                    if (_itemActivity.Id <= 0)
                    {
                        ItemId = -_itemActivity.Id;
                        Item = BuildLookup<UIItemLookup, IItemLookup>(ItemId);
                        return;
                    }

                    // A positive id turns the line into a time billing line. A new one is
                    // requested from the service and takes this line's place in the parent.
                    var uiSaleQuoteTimeBillingLine = BuildUIObject<ISaleQuoteTimeBillingLine, UISaleQuoteTimeBillingLine>(SaleQuoteService.GetNewTimeBillingLine());
                    // The position is the number of lines before the first line whose business
                    // object equals this one.
                    var count = ParentSale.Lines.TakeWhile(item => !item.BusinessObject.Equals(BusinessObject)).Count();
                    // The new line receives its parent before it is placed in the list and filled
                    // with this line's data.
                    uiSaleQuoteTimeBillingLine.InjectParentUIQuote(ParentSale);
                    ParentSale.Lines[count] = uiSaleQuoteTimeBillingLine;
                    uiSaleQuoteTimeBillingLine.CopyFromItemLine(this);
                    // Bindings are reset after the swap so that views bound to the lines list
                    // refresh.
                    ParentSale.Lines.ResetBindings();
                }
            }
        }

        /// <summary>
        /// Copies from time billing line.
        /// </summary>
        /// <param name="line">The line.</param>
        public void CopyFromTimeBillingLine(UISaleQuoteTimeBillingLine line)
        {
            // Only a time billing line whose activity id is negative is taken over. A null line, a
            // null activity or an id of zero or more leaves this line unchanged.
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

            // Assigning the activity runs its setter, which sets ItemId and Item with pricing
            // before the date, job and count are copied.
            ItemActivity = line.ItemActivity;

            if (line.Date.HasValue)
            {
                Date = line.Date;
            }

            Job = line.Job;
            // The count is copied last, so the total is recomputed with the price that Item just
            // set.
            UnitCount = line.UnitCount;
        }

        /// <summary>
        /// This area is designated to the extensible part of user interface rule description.
        /// </summary>
        /// <param name="uiRules">The ui rules.</param>
        /// <returns>An extended UI rules descriptors.</returns>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The inherited rules are copied, and a decimal-precision rule with parameter "2" is
            // added for ItemTotal.
            var rules = new List<IUIBusinessRuleDescriptor>();
            rules.AddRange(uiRules);
            rules.Add(
                new UIBusinessRuleDescriptor(
                    GetType(),
                    ObjectDescriber.GetName<UISaleQuoteItemLine, decimal>(e => e.ItemTotal),
                    "CommonBusinessRules.DecimalPrecision",
                    "CommonBusinessRules.DecimalPrecision",
                    new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "2" } }));
            return rules;
        }

        /// <summary>
        /// Sets up the item line.
        /// </summary>
        public void SetupItemLine()
        {
        }

        /// <summary>
        /// Injects the business object.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        public new void InjectBusinessObject(ISaleQuoteItemLine businessObject)
        {
            // Narrows the parameter to the item line type and forwards the call to the base.
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Calculates the taxable amount.
        /// </summary>
        public override void CalculateTaxableAmount()
        {
            base.CalculateTaxableAmount();
            // After the base updates the taxable amount, the unit price fields are brought back in
            // line with the new amounts.
            this.UpdateUnitAmount();
        }

        /// <summary>
        /// Calculates the tax amount.
        /// </summary>
        /// <param name="taxCode">The tax code.</param>
        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            // Lines without an item, or with an item taxed on its actual price, use the base
            // calculation. Items taxed on a base price take the branches below.
            if (this.Item == null || this.Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.ActualPrice)
            {
                base.CalculateTaxAmount(taxCode);
            }
            else if (taxCode == null)
            {
                //// remove the tax transaction because tax code is set to null
                this.BusinessObject.TaxTransaction = null;

                // With no tax code, the tax transaction is removed first and the base calculation
                // then runs with null.
                base.CalculateTaxAmount(null);
            }
            else
            {
                //// only base the tax calculation on the the base price of the item
                this.SetTaxNonActualPrice(taxCode);
            }

            // Every branch ends by refreshing the unit prices from the updated amounts.
            this.UpdateUnitAmount();
        }

        /// <summary>
        /// Rebuilds the unit prices from the line's amounts. It first fills a zero price from the
        /// total. In inclusive mode it then derives the stored exclusive price from the inclusive
        /// figures, and in exclusive mode it clears the inclusive fields.
        /// </summary>
        private void UpdateUnitAmount()
        {
            // A zero price with a nonzero count is back-calculated from the total and the stored
            // discount by CalcUnitPrice.
            if (this.UnitAmount == 0 && this.UnitCount != 0)
            {
                if (IsForeignSale)
                {
                    this.UnitAmountForeign = UISaleEventItemLine.CalcUnitPrice(this.UnitCount, this.AmountForeign, this.BusinessObject.PercentDiscount);
                }
                else
                {
                    this.UnitAmount = UISaleEventItemLine.CalcUnitPrice(this.UnitCount, this.Amount, this.BusinessObject.PercentDiscount);
                }
            }

            if (!this.IsTaxExclusive)
            {
                // With a count and a discount under 100%, the exclusive price is recalculated from
                // the stored amount. A 100% discount leaves a zero-valued total with no price to
                // recover.
                if (BusinessObject.UnitCount != 0 && this.BusinessObject.PercentDiscount != 100)
                {
                    if (IsForeignSale)
                    {
                        BusinessObject.UnitAmountForeign = UISaleEventItemLine.CalcUnitPrice(this.BusinessObject.UnitCount, this.BusinessObject.AmountForeign.GetValueOrDefault(), this.BusinessObject.PercentDiscount);
                        // The exclusive foreign price written just above is converted to the
                        // local exclusive price.
                        this.BusinessObject.UnitAmount.Value = RoundingUtility.Round(this.BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate);
                    }
                    else
                    {
                        this.BusinessObject.UnitAmount.Value = UISaleEventItemLine.CalcUnitPrice(this.BusinessObject.UnitCount, this.BusinessObject.Amount.Value, this.BusinessObject.PercentDiscount);
                    }
                }

                // With a zero count there is no total to divide. If both the total and the price
                // are zero, the exclusive price is zeroed; otherwise unit tax is subtracted from
                // the inclusive price.
                if (BusinessObject.UnitCount == 0)
                {
                    if (this.Amount == 0 && this.UnitAmount == 0)
                    {
                        this.BusinessObject.UnitAmount.Value = 0;

                        if (IsForeignSale)
                        {
                            this.BusinessObject.UnitAmountForeign = 0;
                        }
                    }
                    else
                    {
                        if (IsForeignSale)
                        {
                            // Example: an inclusive foreign price of 110 with unit tax 10 gives an
                            // exclusive foreign price of 100, which is then converted to local
                            // currency.
                            this.BusinessObject.UnitAmountForeign = RoundingUtility.Round(this.UnitAmountForeign.GetValueOrDefault(0) - GetUnitTaxAmount(this.UnitAmountForeign.GetValueOrDefault(0)));
                            this.BusinessObject.UnitAmount.Value = RoundingUtility.Round(this.BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate);
                        }
                        else
                        {
                            this.BusinessObject.UnitAmount.Value = RoundingUtility.Round(this.UnitAmount - this.GetUnitTaxAmount(this.UnitAmount));
                        }
                    }
                }
            }
            else
            {
                // In exclusive mode the inclusive fields are cleared, so PreIsTaxExclusiveSet
                // recomputes them on the next switch to inclusive mode.
                this.BusinessObject.UnitAmountInclusive = null;
                this.BusinessObject.UnitAmountInclusiveForeign = null;
            }
        }

        /// <summary>
        /// Returns the tax on one unit priced at the given amount. It returns 0 when there is no
        /// tax code or no item.
        /// </summary>
        private decimal GetUnitTaxAmount(decimal actual)
        {
            var result = default(decimal);
            if (this.TaxCode != null && this.Item != null)
            {
                var basePrice = actual;
                var priceIsExclusive = this.IsTaxExclusive;
                // For items taxed on a base price, the item's base or tax-basis price replaces the
                // given amount, and the item's own inclusive flag replaces the line's tax mode.
                if (this.Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.BasePrice)
                {
                    basePrice = this.Item.SoldItem.BaseSellingPrice ?? 0;
                    priceIsExclusive = !this.Item.SoldItem.IsInclusive;
                }
                else if (this.Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.OtherBasePrice)
                {
                    basePrice = this.Item.GetSoldItemPrice(this.Item.SoldItem.TaxBasisPriceLevelId, (double)this.UnitCount);
                    priceIsExclusive = !this.Item.SoldItem.IsInclusive;
                }

                var taxTransaction = TaxService.CreateTaxTransaction(this.TaxCode.BusinessObject, DateUtility.TodayForClient(), basePrice, priceIsExclusive);
                // The effective tax in foreign or local currency is returned, depending on the
                // sale.
                result = IsForeignSale ? taxTransaction.EffectiveTaxAmountForeign : taxTransaction.EffectiveTaxAmount.Value;
                // For the two WOLCT code types the tax is rounded to whole units with banker's
                // rounding, so 12.50 becomes 12.
                if (TaxCode.CodeType == TaxCodeType.AustralianWOLCT || TaxCode.CodeType == TaxCodeType.NZWOLCT)
                {
                    result = decimal.Round(result, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the tax non actual price.
        /// </summary>
        /// <param name="taxCode">The tax code.</param>
        private void SetTaxNonActualPrice(UITaxCode taxCode)
        {
            // Handles items taxed on a base price. It works out a line-level tax basis and has the
            // sale quote service apply it to this line of the parent.
            var priceIsExclusive = !Item.SoldItem.IsInclusive;
            var taxAmount = GetTaxAmount();
            if (!priceIsExclusive)
            {
                // The tax transaction here uses the parent's occurrence date, not today's client
                // date, and its first component supplies the basis.
                var taxCalc = TaxService.CreateTaxTransaction(
                    taxCode.BusinessObject, _parentSale.DateOccurred, taxAmount, false)
                    .Component.FirstOrDefault();
                if (taxCalc != null)
                {
                    taxAmount = taxCalc.TaxBasisAmount.Value; // because taxAmount has no real tax portion
                }
            }

            // The service returns a whole quote, which replaces the parent's business object. The
            // line is identified by its index in the parent's business-object lines.
            var index = _parentSale.BusinessObject.Lines.IndexOf(BusinessObject);
            var saleQuote = SaleQuoteService.SetTaxBasePrice(_parentSale.BusinessObject, index, taxCode.BusinessObject, taxAmount);
            _parentSale.InjectBusinessObject(saleQuote);
            
            if (!IsTaxExclusive)
            {
                // In inclusive mode the stored amount is reduced by the line's tax amount.
                BusinessObject.Amount.Value = Amount - TaxAmount;
            }
        }

        /// <summary>
        /// Gets the tax amount.
        /// </summary>
        /// <returns>tax amount.</returns>
        private decimal GetTaxAmount()
        {
            // Returns a line-level taxable basis, not a tax figure: a per-unit price times the
            // count. Example: base price 20 and count 3 give 60. The actual-price case uses
            // UnitAmount and ignores the discount.
            decimal result;
            if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.BasePrice)
            {
                result = (Item.SoldItem.BaseSellingPrice ?? 0) * UnitCount;
            }
            else if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.OtherBasePrice)
            {
                result = Item.GetSoldItemPrice(Item.SoldItem.TaxBasisPriceLevelId, (double)UnitCount) * UnitCount;
            }
            else
            {
                result = UnitAmount * UnitCount;
            }

            return result;
        }

        /// <summary>
        /// Gets the tax inclusive amount.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>the amount + tax</returns>
        internal static decimal GetTaxIncAmount(ISaleQuoteFinancialLine line)
        {
            // Example: an amount of 100 with effective tax 10 gives 110. A line with no tax
            // transaction adds 0.
            var amount = line.Amount.Value;
            var taxAmt = line.TaxTransaction != null ? line.TaxTransaction.EffectiveTaxAmount.Value : 0;
            return amount + taxAmt;
        }

        /// <summary>
        /// Gets the tax inclusive amount.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>the amount + tax</returns>
        internal static decimal? GetTaxIncAmountForeign(ISaleQuoteFinancialLine line)
        {
            var amount = (decimal?)line.AmountForeign;
            var taxAmt = line.TaxTransaction != null ? line.TaxTransaction.EffectiveTaxAmountForeign : (decimal?)0;
            // A null foreign amount gives null. A null foreign tax counts as 0.
            if (amount == null)
            {
                return null;
            }

            return amount.GetValueOrDefault() + taxAmt.GetValueOrDefault();
        }

        /// <summary>
        /// This method is invoked before <see cref="UIObject.IsTaxExclusive"/> is changed.
        /// </summary>
        /// <param name="taxAmount">exclusive tax amount</param>
        /// <param name="changeIsExlusiveTo">invert of the current <see cref="UIObject.IsTaxExclusive"/></param>
        protected override void PreIsTaxExclusiveSet(decimal taxAmount, bool changeIsExlusiveTo) 
        {
            // A false argument means the line is switching to inclusive mode. Only in that case,
            // and only when no inclusive price is stored yet, is one computed.
            if (!changeIsExlusiveTo)
            {
                if (!BusinessObject.UnitAmountInclusive.HasValue)
                {
                    // With a count and a discount under 100%, the inclusive price comes from the
                    // line total plus tax through CalcUnitPrice.
                    if (BusinessObject.UnitCount != 0 && BusinessObject.PercentDiscount != 100)
                    {
                        if (IsForeignSale)
                        {
                            var taxIncAmountForeign = GetTaxIncAmountForeign(BusinessObject);
                            BusinessObject.UnitAmountInclusiveForeign = taxIncAmountForeign != null
                                ? (decimal?)UISaleEventItemLine.CalcUnitPrice(
                                    BusinessObject.UnitCount,
                                    taxIncAmountForeign.GetValueOrDefault(),
                                    BusinessObject.PercentDiscount)
                                : null;
                            // The local inclusive price is the foreign one divided by the exchange
                            // rate, rounded to six decimals.
                            BusinessObject.UnitAmountInclusive = decimal.Round(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault()
                                / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive = UISaleEventItemLine.CalcUnitPrice(
                                BusinessObject.UnitCount,
                                GetTaxIncAmount(BusinessObject),
                                BusinessObject.PercentDiscount);
                        }
                    }
                    else
                    {
                        // With a zero count or a 100% discount, the inclusive price is the
                        // exclusive price plus unit tax; for example, 100 plus 10 gives 110.
                        if (IsForeignSale)
                        {
                            BusinessObject.UnitAmountInclusiveForeign = decimal.Round(
                                BusinessObject.UnitAmountForeign.GetValueOrDefault() + GetUnitTaxAmount(BusinessObject.UnitAmountForeign.GetValueOrDefault()), 
                                6, 
                                MidpointRounding.AwayFromZero);
                            BusinessObject.UnitAmountInclusive = decimal.Round(
                                BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault() / ParentExchangeRate, 
                                6, 
                                MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive = decimal.Round(
                                BusinessObject.UnitAmount.Value + this.GetUnitTaxAmount(BusinessObject.UnitAmount.Value), 
                                6, 
                                MidpointRounding.AwayFromZero);
                        }
                    }
                }
            }
            else
            {
                // When switching to exclusive mode, only zero-count lines have their exclusive
                // price recomputed from the inclusive one; other lines keep their stored exclusive
                // price.
                if (UnitCount == 0)
                {
                    if (IsForeignSale)
                    {
                        BusinessObject.UnitAmountForeign = RoundingUtility.Round(
                            BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0) - GetUnitTaxAmount(BusinessObject.UnitAmountInclusiveForeign.GetValueOrDefault(0)));
                        // The converted local value goes into UnitAmount.
                        BusinessObject.UnitAmount.Value = RoundingUtility.Round(
                            BusinessObject.UnitAmountForeign.GetValueOrDefault() / ParentExchangeRate);
                    }
                    else
                    {
                        BusinessObject.UnitAmount.Value = RoundingUtility.Round(
                            BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) - this.GetUnitTaxAmount(BusinessObject.UnitAmountInclusive.GetValueOrDefault(0)));
                    }
                }
            }

            // The base runs last, after the price fields are prepared for the new mode.
            base.PreIsTaxExclusiveSet(taxAmount, changeIsExlusiveTo);
        }

        protected override decimal GetTaxBasisAmount()
        {
            // Sums the tax basis of all components. It returns 0 when there is no tax transaction.
            return TaxTransaction != null ? TaxTransaction.Component.Sum(x => x.TaxBasisAmount) : 0;
        }
    }
}
