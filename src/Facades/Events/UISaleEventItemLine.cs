// ReSharper disable UnusedMember.Global
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    // ReSharper disable ClassNeverInstantiated.Global

    /// <summary>
    /// Represents a UI level object instance of an item line (ISaleEventItemLine extension)
    /// </summary>
    public class UISaleEventItemLine : UISaleEventFinancialLine, IUIItemLine, IUIObject<ISaleEventItemLine>
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        private UIItemLookup _itemLookup;

        // ReSharper disable once InconsistentNaming
        private UILocationLookup _location;

        // ReSharper disable once InconsistentNaming
        private UIItemActivityLookup _itemActivity;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VALNEVIK.Huxley.UI.Model.Facades.Events.UISaleEventItemLine"/> class.
        /// </summary>
        public UISaleEventItemLine()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UISaleEventItemLine"/> class.
        /// </summary>
        /// <param name="saleEventLine">ISaleEventItemLine.</param>
        public UISaleEventItemLine(ISaleEventItemLine saleEventLine)
            : base(saleEventLine)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base property with a typed view, casting the wrapped object to
        /// ISaleEventItemLine so item-line fields such as UnitBackOrder, ItemId and the inclusive
        /// unit prices can be read directly.
        /// </summary>
        public new ISaleEventItemLine BusinessObject
        {
            get { return (ISaleEventItemLine) base.BusinessObject; }
        }

        /// <summary>
        /// Unit of ActivityItem that needs to backorder.
        /// </summary>
        /// <value>The quantity that has been backordered.</value>
        public decimal UnitBackOrder
        {
            get { return BusinessObject.UnitBackOrder; }
            set
            {
                BusinessObject.UnitBackOrder = value;
                // Raises the change notification after the write, so bound views read the value
                // just stored on the business object.
                InvokeUIPropertyChanged("UnitBackOrder");
            }
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        [BusinessEntityPropertyMapping("LocationId")]
        public UILocationLookup Location
        {
            get
            {
                // Built once from LocationId and cached; the Item setter clears this cache and the
                // setter below replaces it, so the getter rebuilds only after those.
                if (_location == null)
                {
                    // A null id and an id of zero both mean no location, so the getter returns
                    // null instead of building a lookup.
                    if (BusinessObject.LocationId != null && BusinessObject.LocationId != 0)
                    {
                        _location = BuildLookup<UILocationLookup, ILocationLookup>(BusinessObject.LocationId);
                    }
                }

                return _location;
            }
            set
            {
                _location = value;
                // Keeps the cache and the stored id in step; assigning null stores a null
                // LocationId.
                BusinessObject.LocationId = value != null ? value.Id : (int?) null;
            }
        }

        // ReSharper disable once MemberCanBePrivate.Global
        private IPresentationLookupService ItemActivityLookupService
        {
            get
            {
                // Each read asks the context for the service through CreateService; the property
                // keeps no reference of its own.
                return Context.CreateService<IPresentationLookupService>();
            }
        }

        /// <summary>
        /// Gets the sale event service.
        /// </summary>
        public ISaleEventService SaleEventService
        {
            get { return Context.CreateService<ISaleEventService>(); }
        }

        /// <summary>
        /// Like the other service properties, resolves the tax service from the context on every
        /// read.
        /// </summary>
        private ITaxServiceLocal TaxService
        {
            get { return Context.CreateService<ITaxServiceLocal>(); }
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime? Date
        {
            get
            { return BusinessObject.Date; }

            // A non-null date goes through DateUtility.ToKind with DateTimeKind.Unspecified before
            // it is stored; null is stored as null.
            set
            { BusinessObject.Date = value == null ? null : DateUtility.ToKind(value, DateTimeKind.Unspecified); }
        }

        /// <summary>
        /// Copies from time billing line.
        /// </summary>
        public void CopyFromTimeBillingLine(UISaleEventTimeBillingLine line)
        {
            // Null lines and lines with no activity end the copy without touching this line.
            if (line == null)
            {
                return;
            }

            if (line.ItemActivity == null)
            {
                return;
            }

            // Only activities with a negative id go on; the ItemActivity setter treats ids of zero
            // or less as items and negates them to get ItemId, while zero and positive ids stop
            // the copy here.
            if (line.ItemActivity.Id >= 0)
            {
                return;
            }

            // Tax mode is copied first because assigning ItemActivity runs the Item setter, which
            // chooses the inclusive or exclusive price according to IsTaxExclusive.
            IsTaxExclusive = line.IsTaxExclusive;
            ItemActivity = line.ItemActivity;

            // A null date on the source leaves this line's date as it was.
            if (line.Date != null)
            {
                Date = line.Date;
            }

            Job = line.Job;
            // Count is copied last; the UnitCount setter rebuilds Amount from the unit price the
            // Item setter just chose, e.g. 3 units at 20 with no discount gives 60.
            UnitCount = line.UnitCount;
        }

        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        /// <value>The item id.</value>
        public new int? ItemId
        {
            get { return BusinessObject.ItemId; }
            set
            {
                // Drops each cached lookup whose id differs from the new value so its getter
                // rebuilds it on the next read; a cache with a matching id is kept, which the Item
                // setter relies on when it stores its lookup before setting ItemId.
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
        /// ItemId for time billing item
        /// </summary>
        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemActivityLookup ItemActivity
        {
            get
            {
                // Built lazily from ItemId through the lookup service's time billing sale item
                // lookup, then cached until ItemId changes or the setter replaces it.
                if (_itemActivity == null)
                {
                    if (ItemId != null)
                    {
                        _itemActivity =
                            BuildUIObject<IItemActivityLookup, UIItemActivityLookup>(
                                ItemActivityLookupService.GetTimeBillingSaleItemLookupById((int)ItemId));
                    }
                }
                return _itemActivity;
            }
            set
            {
                // Reassigning the same reference returns at once, so neither the item path nor the
                // line replacement below runs again.
                if (_itemActivity == value)
                    return;

                _itemActivity = value;

                // A null value only clears the cache; ItemId and the other fields keep their
                // values.
                if (_itemActivity != null)
                {
                    // Ids of zero or less are handled as items: the item id is the negated
                    // activity id, e.g. -15 gives ItemId 15, and the Item setter then fills price,
                    // tax code, location and discount.
                    if (_itemActivity.Id <= 0)
                    {
                        ItemId = -_itemActivity.Id;
                        Item = BuildLookup<UIItemLookup, IItemLookup>(ItemId);
                        return;
                    }
                    // A positive id is handled as a time billing activity, so a new time billing
                    // line is created to take this line's place in the parent sale.
                    var newTimeBillingLine =
                      BuildUIObject<ISaleEventTimeBillingLine, UISaleEventTimeBillingLine>(SaleEventService.GetNewTimeBillingLine());
                    // Position of this line, found by counting the lines before the first whose
                    // business object equals this one.
                    var index = ParentSale.Lines.TakeWhile(item => !item.BusinessObject.Equals(BusinessObject)).Count();
                    // The new line gets its parent before it is placed in the list and before it
                    // copies from this line.
                    newTimeBillingLine.InjectParentUIEvent(ParentSale);
                    ParentSale.Lines[index] = newTimeBillingLine;
                    // Copies from this item line after the swap, so the new line reads this line's
                    // values, including the activity just assigned.
                    newTimeBillingLine.CopyFromItemLine(this);
                    // Resets bindings so views bound to Lines show the replaced row.
                    ParentSale.Lines.ResetBindings(); 
                }
            }
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // Builds a new list with every incoming rule and appends one more.
            var rules = new List<IUIBusinessRuleDescriptor>();
            rules.AddRange(uiRules);

            // Adds a decimal precision rule for ItemTotal with parameter value 2, keyed by the
            // runtime type and the property name taken from the lambda.
            var itemTotalUIRules = new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName(((UISaleEventItemLine i) => i.ItemTotal)), "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision",
                        new[]
                            {
                                new RuleParameter
                                    {
                                        Name = "",
                                        Value = "2"
                                    }
                            });

            rules.Add(itemTotalUIRules);

            return rules;
        }


        #endregion

        #region Methods

        public void SetupItemLine()
        {
        }

        /// <summary>
        /// Initializes an instance of the UISaleEventItemLine from ISaleEventItemLine
        /// </summary>
        /// <param name="businessObject">ISaleEventItemLine to inject into this</param>
        public void InjectBusinessObject(ISaleEventItemLine businessObject)
        {
            // Typed overload that hands the line to the base injection, so callers holding an
            // ISaleEventItemLine get the same setup as the base path.
            base.InjectBusinessObject(businessObject);
        }

        public override void CalculateTaxableAmount()
        {
            // After the base recalculates the taxable amount, the unit prices are rederived so
            // they agree with the new amounts.
            base.CalculateTaxableAmount();
            UpdateUnitAmount();
        }

        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            // With no item, or an item whose CalculateSalesTaxOn is None, the base tax calculation
            // runs unchanged and unit prices are not rederived here.
            if (Item == null || Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.None)
            {
                base.CalculateTaxAmount(taxCode);
                return;
            }
            if(taxCode == null)
            { 
                // A null tax code clears the stored tax transaction before the base runs with
                // null.
                BusinessObject.TaxTransaction = null;
                base.CalculateTaxAmount(null);
                
            }
            else
            {
                // Otherwise tax is worked out from the item's own tax basis price rather than from
                // the line amount.
                SetTaxNonActualPrice(taxCode);
            }
            
            // Both the null-code path and the tax-basis path end by bringing unit prices into line
            // with the amounts.
            UpdateUnitAmount();
        }

        /// <summary>
        /// Reconciles stored unit prices with Amount and the tax mode. In tax-inclusive mode the
        /// UnitAmount getter reads UnitAmountInclusive while UnitAmount.Value on the business
        /// object holds the exclusive price, so that value is rederived here; in exclusive mode the
        /// inclusive fields are cleared.
        /// </summary>
        private void UpdateUnitAmount()
        {
            // When a count is set but the shown unit price is zero, the price is backed out of the
            // amount, e.g. amount 90 over 4 units at 10% discount gives 90 / 4 / 0.9 = 25.
            if (UnitAmount == 0 && UnitCount != 0)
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

            if (!IsTaxExclusive)
            {
                // A count of zero goes to the branch below; a 100% discount with units present
                // leaves the exclusive unit price as stored.
                if (BusinessObject.UnitCount != 0 && BusinessObject.PercentDiscount != 100)
                {
                    if (IsForeignSale)
                    {
                        // The foreign exclusive unit price comes from AmountForeign (null as 0)
                        // and is converted to local by dividing by ParentExchangeRate, e.g. 50 at
                        // rate 2 gives 25.
                        BusinessObject.UnitAmountForeign =
                            CalcUnitPrice(BusinessObject.UnitCount, BusinessObject.AmountForeign ?? 0,
                                          BusinessObject.PercentDiscount);
                        BusinessObject.UnitAmount.Value =
                            Math.Round((BusinessObject.UnitAmountForeign ?? 0) / ParentExchangeRate, 6,
                                       MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        // Here the exclusive unit price is computed from the stored Amount.Value,
                        // separately from the inclusive price the UnitAmount getter returns.
                        BusinessObject.UnitAmount.Value = CalcUnitPrice(BusinessObject.UnitCount,
                                                                        BusinessObject.Amount.Value,
                                                                        BusinessObject.PercentDiscount);
                    }
                }

                // With no units there is nothing to divide, so the exclusive unit price is the
                // inclusive one minus its unit tax, or zero when both the amount and the shown
                // unit price are zero.
                if (BusinessObject.UnitCount == 0)
                {
                    if (Amount == 0 && UnitAmount == 0)
                    {
                        BusinessObject.UnitAmount.Value = 0;
                        if (IsForeignSale)
                            BusinessObject.UnitAmountForeign = 0;
                    }
                    else
                    {
                        if (IsForeignSale)
                        {
                            // These two Math.Round calls use the default to-even midpoint rule,
                            // unlike the away-from-zero rule used elsewhere in this class.
                            BusinessObject.UnitAmountForeign = Math.Round(
                                (UnitAmountForeign??0) - GetUnitTaxAmount(UnitAmountForeign ?? 0), 6);
                            BusinessObject.UnitAmount.Value =
                                Math.Round((BusinessObject.UnitAmountForeign ?? 0)/ParentExchangeRate, 6);
                        }
                        else
                        {
                            BusinessObject.UnitAmount.Value = Math.Round(UnitAmount - GetUnitTaxAmount(UnitAmount), 6);
                        }
                    }
                }
            }
            else
            {
                // Clearing the inclusive fields means the next switch to inclusive mode rebuilds
                // them in PreIsTaxExclusiveSet.
                BusinessObject.UnitAmountInclusive = null;
                BusinessObject.UnitAmountInclusiveForeign = null;
            }
        }

        /// <summary>
        /// Applies tax on the item's tax basis. The basis total comes from GetTaxAmount; for items
        /// whose price includes tax it is first passed through a tax transaction and replaced by
        /// the first component's basis amount.
        /// </summary>
        private void SetTaxNonActualPrice(UITaxCode taxCode)
        {
            var isActual = !Item.SoldItem.IsInclusive;

            decimal taxAmount = GetTaxAmount();

            if (!isActual)
            {
                // The transaction uses the parent sale's occurrence date and passes false for the
                // actual flag; when it has no components the basis from GetTaxAmount is kept.
                var txc = TaxService.CreateTaxTransaction(taxCode.BusinessObject, _parentSale.DateOccurred, taxAmount, false, true).Component.FirstOrDefault();
                if (txc != null)
                {
                    taxAmount = txc.TaxBasisAmount.Value;
                }
            }

            // The sale event service addresses the line by its position in the parent's business
            // object list, so the index comes from that list.
            var index = _parentSale.BusinessObject.Lines.IndexOf(BusinessObject);

            // The service returns a sale event that is injected back into the parent, replacing
            // the parent's business object.
            var saleEvent = SaleEventService.SetTaxBasePrice(_parentSale.BusinessObject, index, taxCode.BusinessObject, taxAmount);

            _parentSale.InjectBusinessObject(saleEvent);

            // In inclusive mode the line's tax amount is then taken off the stored amount.
            if (!IsTaxExclusive)
            {
                BusinessObject.Amount.Value = Amount - TaxAmount;
            }
        }

        /// <summary>
        /// Tax basis for the whole line, a per-unit basis times UnitCount, e.g. base selling price
        /// 12 and 5 units gives 60. SellingPrice uses the base selling price (null as 0),
        /// TaxBasisPriceLevel the item's price at its tax basis level for this quantity, and any
        /// other setting the current unit price.
        /// </summary>
        private decimal GetTaxAmount()
        {
            decimal taxAmount;

            if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.SellingPrice)
            {
                taxAmount = (Item.SoldItem.BaseSellingPrice ?? 0) * UnitCount;
            }
            else if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.TaxBasisPriceLevel)
            {
                taxAmount = Item.GetSoldItemPrice(Item.SoldItem.TaxBasisPriceLevelId, (double) UnitCount) * UnitCount;
            }
            else
            {
                taxAmount = UnitAmount*UnitCount;
            }
            return taxAmount;
        }

        /// <summary>
        /// Tax on one unit price, returned in foreign or local terms by the sale type; returns 0
        /// when there is no tax code or no item.
        /// </summary>
        private decimal GetUnitTaxAmount(decimal actual)
        {
            var taxAmount = default(decimal);
            if (TaxCode != null && Item != null)
            {
                var taxAmount1 = actual;
                // By default the given price is taxed as exclusive or inclusive following the
                // line's mode; SellingPrice and TaxBasisPriceLevel items switch to their own price
                // and to the item's inclusive flag.
                var isActual = IsTaxExclusive;

                if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.SellingPrice)
                {
                    taxAmount1 = Item.SoldItem.BaseSellingPrice ?? 0;
                    isActual = !Item.SoldItem.IsInclusive;
                }
                else if (Item.SoldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.TaxBasisPriceLevel)
                {
                    taxAmount1 = Item.GetSoldItemPrice(Item.SoldItem.TaxBasisPriceLevelId, (double) UnitCount);
                    isActual = !Item.SoldItem.IsInclusive;
                }

                // This transaction is dated with the client's current date, whereas
                // SetTaxNonActualPrice uses the sale's occurrence date.
                var tran = TaxService.CreateTaxTransaction(TaxCode.BusinessObject, DateUtility.TodayForClient(), taxAmount1, isActual, true);
                taxAmount = IsForeignSale ? tran.EffectiveTaxAmountForeign : tran.EffectiveTaxAmount.Value;

                // For BillingTax and ChangeInOnTax codes the unit tax is rounded to whole units
                // with the default to-even midpoint rule, e.g. 2.5 becomes 2.
                if (TaxCode.CodeType == TaxCodeType.BillingTax || TaxCode.CodeType == TaxCodeType.ChangeInOnTax)
                    taxAmount = Math.Round(taxAmount, 0);
            }
            return taxAmount;
        }

        /// <summary>
        /// The basis is read from the transaction's first component, so a transaction must hold at
        /// least one; with no transaction the basis is 0.
        /// </summary>
        protected override decimal GetTaxBasisAmount()
        {
            return TaxTransaction == null ? 0 : TaxTransaction.Component.First().TaxBasisAmount;
        }

        #endregion

        #region IUIItemLine Members

        public new decimal UnitCount
        {
            get { return BusinessObject.UnitCount; }
            set
            {
                // An unchanged count returns early, so Amount is rewritten only on a real change.
                if (BusinessObject.UnitCount == value)
                    return;
                BusinessObject.UnitCount = value;

                // Amount follows count, unit price and discount, e.g. 3 units at 20 with a 25%
                // discount gives 3 × 20 × 0.75 = 45; foreign sales set AmountForeign from the
                // foreign unit price (null as 0) instead.
                if (IsForeignSale)
                {
                    AmountForeign = value*(UnitAmountForeign ?? 0)*
                                    (1 - BusinessObject.PercentDiscount/100);
                }
                else
                {
                    Amount = value*UnitAmount*
                             (1 - BusinessObject.PercentDiscount/100);
                }
            }
        }

        /// <summary>
        /// Reverses amount = count × price × (1 − discount/100), rounded to 6 places away from
        /// zero; a zero count or a 100% discount returns 0 rather than dividing by zero. Example:
        /// 90 over 4 units at 10% gives 25.
        /// </summary>
        internal static decimal CalcUnitPrice(decimal unitCount, decimal amount, decimal discount)
        {
            if (unitCount == 0 || discount == 100)
            {
                return 0;
            }

            return Math.Round(amount/unitCount/(1 - discount/100), 6, MidpointRounding.AwayFromZero);
        }

        public new decimal UnitAmount
        {
            get
            {
                // Tax-inclusive mode shows the inclusive price (null as 0), exclusive mode the
                // exclusive price.
                return (!IsTaxExclusive) ? BusinessObject.UnitAmountInclusive ?? 0: BusinessObject.UnitAmount.Value;
            }
            set
            {
                // Compares against the getter, that is against the price of the current mode.
                if (UnitAmount == value)
                    return;
                // Exclusive mode clears the inclusive field; inclusive mode leaves the exclusive
                // field for UpdateUnitAmount to derive.
                if (IsTaxExclusive)
                {
                    BusinessObject.UnitAmount.Value = value;
                    BusinessObject.UnitAmountInclusive = null;
                }
                else
                {
                    BusinessObject.UnitAmountInclusive = value;
                }
                // Amount is rebuilt from the new price, e.g. 4 units at 25 with 10% discount gives
                // 90.
                Amount = UnitCount*value*(1 - BusinessObject.PercentDiscount/100);
                // With zero units Amount becomes 0, so UpdateUnitAmount is called to derive the
                // other unit price from this one alone.
                if (UnitCount == 0)
                    UpdateUnitAmount();
            }
        }

        public new decimal? UnitAmountForeign
        {
            get
            {
                if (IsTaxExclusive)
                {
                    return BusinessObject.UnitAmountForeign;
                }
                else
                {
                    // In inclusive mode a missing inclusive foreign price reads as 0, while
                    // exclusive mode can return null.
                    return BusinessObject.UnitAmountInclusiveForeign ?? 0;
                }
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

                    // When the parent sale has no foreign currency, both foreign fields are
                    // cleared right after being written.
                    if (!ParentSale.ForeignCurrencyId.HasValue)
                    {
                        BusinessObject.UnitAmountForeign = null;
                        BusinessObject.UnitAmountInclusiveForeign = null;
                    }

                    // The local unit price is refreshed from the foreign one before AmountForeign
                    // is set.
                    CalculateUnitAmountFromUnitAmountForeign();
                    // AmountForeign is built from the value passed in (null as 0), even when the
                    // foreign fields were cleared above.
                    AmountForeign = UnitCount*value.GetValueOrDefault()*
                                    (1 - BusinessObject.PercentDiscount/100);
                    if (UnitCount == 0)
                        UpdateUnitAmount();
                }
            }
        }

        /// <summary>
        /// Converts the foreign unit price of the current mode to local by dividing by
        /// ParentExchangeRate, rounded to 6 places away from zero, e.g. 50 at rate 2 gives 25;
        /// non-foreign sales return at once.
        /// </summary>
        public void CalculateUnitAmountFromUnitAmountForeign()
        {
            if (!IsForeignSale)
                return;

            if (IsTaxExclusive)
            {
                BusinessObject.UnitAmount.Value = Math.Round(
                    (BusinessObject.UnitAmountForeign ?? 0) / ParentExchangeRate, 6, MidpointRounding.AwayFromZero);
                BusinessObject.UnitAmountInclusive = null;
            }
            else
            {
                BusinessObject.UnitAmountInclusive =
                    Math.Round((BusinessObject.UnitAmountInclusiveForeign ?? 0) / ParentExchangeRate, 6,
                               MidpointRounding.AwayFromZero);
            }

            // The local price was written on the business object directly, bypassing the
            // UnitAmount setter, so the change notification is raised here.
            InvokeUIPropertyChanged("UnitAmount");
        }

        [BusinessEntityPropertyMapping("PercentDiscount")]
        public new decimal PercentDiscount
        {
            // Reads are rounded to 2 places while the stored value keeps full precision, such as
            // the fractional discounts ItemTotal can derive.
            get { return Math.Round(BusinessObject.PercentDiscount, 2); }
            set
            {
                // The early return compares against the full stored value, not the rounded
                // reading.
                if (BusinessObject.PercentDiscount == value)
                    return;
                BusinessObject.PercentDiscount = value;
                // Amount is rebuilt only when there are units; with zero units only the discount
                // is stored.
                if (UnitCount != 0)
                {
                    if (IsForeignSale)
                        AmountForeign = UnitCount*(UnitAmountForeign ?? 0)*(1 - (value/100));
                    else
                        Amount = UnitCount*UnitAmount*(1 - (value/100));
                }
            }
        }

        /// <summary>
        /// Overrides only to add mappings tying this property to the tax transaction's TaxCode and
        /// Component; get and set go straight to the base.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof (UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof (UITaxTransaction), "Component")]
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
        /// Overrides only to attach the Amount mapping; both accessors defer to the base.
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

        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemLookup Item
        {
            get
            {
                // Built lazily from ItemId and cached until ItemId changes or the setter replaces
                // it.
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
                // The cache is set before ItemId, so the ItemId setter sees a matching id and
                // keeps this lookup.
                _itemLookup = value;
                if (value != null)
                {
                    ItemId = value.Id;
                    // Inventoried items get a location, the item's default sell location in
                    // multi-location mode and the context default otherwise; other items get none.
                    if (_itemLookup.IsInventoried)
                    {
                        BusinessObject.LocationId = Context.IsMultiLocation ? _itemLookup.BusinessObject.DefaultSellLocationId : ParentContext.GetDefaultLocationId();
                    }
                    else
                    {
                        BusinessObject.LocationId = null;
                    }
                    // Clearing the cached location makes the Location getter rebuild it from the
                    // new LocationId.
                    _location = null;
                    DefaultDescription = value.SalesPurchaseDescription;
                    BusinessObject.AccountId = value.BusinessObject.IncomeAccountId;

                    // The price is reset to 0 first; through the setter this also sets the amount
                    // to count × 0 = 0 before a new price is applied.
                    if (IsForeignSale)
                        UnitAmountForeign = 0;
                    else
                        UnitAmount = 0;

                    // The sold item's sell tax code comes first; the customer's tax code, when
                    // present, replaces it below.
                    if (value.SoldItem != null)
                    {
                        TaxCode =
                            BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(
                                value.SoldItem.SellTaxCodeId);
                    }
                    // Price and discount lookup happen only when the parent sale has a card;
                    // without one the discount is 0 and the price stays at the 0 set above.
                    if (ParentSale != null &&
                        ParentSale.Card != null)
                    {
                        var cardSellingDetail = ParentSale.CustomerSellingDetails;
                        if (cardSellingDetail != null)
                        {
                            if (ParentSale.CustomerTaxCode != null)
                            {
                                TaxCode = ParentSale.CustomerTaxCode;
                            }

                            ISaleContainer container = null;
                            if (Context is EnterSaleContext)
                            {
                                container = ((EnterSaleContext) Context).GetContainerObject();
                            }
                            // In an EnterSaleContext whose container holds a sold unit price, that
                            // price is used; otherwise the price for the customer's price level at
                            // the current count.
                            var unitPrice = container != null && container.SoldUnitPrice != null
                                ? (container.SoldUnitPrice ?? 0)
                                : value.GetSoldItemPrice(cardSellingDetail.PriceLevelId, (double) UnitCount);

                            // Both figures start at the looked-up price, so with no tax code or
                            // sold item they stay equal.
                            decimal taxexc = unitPrice, taxinc = unitPrice;
                            var soldItem = value.SoldItem;

                            if (TaxCode != null && soldItem != null)
                            {
                                // isActual is true when the item price excludes tax; the taxed
                                // amount is the unit price unless the item bases tax on its base
                                // selling price or a tax basis price level.
                                var isActual = !soldItem.IsInclusive;
                                var taxAmount = unitPrice;
                                if (soldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.SellingPrice)
                                {
                                    // Set the return amount to the price on the record.
                                    taxAmount = soldItem.BaseSellingPrice ?? 0;
                                }
                                else if (soldItem.CalculateSalesTaxOn == CalculateSalesTaxOn.TaxBasisPriceLevel)
                                {
                                    // Set the return amount to the price in the lookup table.
                                    taxAmount = container != null && container.TaxBasicPrice != null
                                        ? (container.TaxBasicPrice ?? 0)
                                        : value.GetSoldItemPrice(soldItem.TaxBasisPriceLevelId, (double) UnitCount);
                                }

                                var tax = TaxService.CreateTaxTransaction(TaxCode.BusinessObject,
                                                                          DateUtility.TodayForClient(),
                                                                          taxAmount, isActual, true);

                                // An exclusive item price gets tax added for the inclusive figure,
                                // an inclusive one has it removed for the exclusive figure, e.g.
                                // 110 inclusive with tax 10 gives 100 exclusive.
                                taxexc = isActual ? unitPrice : unitPrice - tax.EffectiveTaxAmount.Value;
                                taxinc = isActual ? unitPrice + tax.EffectiveTaxAmount.Value : unitPrice;
                            }

                            if (IsForeignSale)
                            {
                                // When item values are already foreign the price is used as is;
                                // otherwise the local price is multiplied by the exchange rate and
                                // rounded to 6 places.
                                UnitAmountForeign = Context.Config.ItemValueAsForeign
                                                        ? (IsTaxExclusive ? taxexc : taxinc)
                                                        : Math.Round((IsTaxExclusive ? taxexc : taxinc) * ParentExchangeRate, 6,
                                                                     MidpointRounding.AwayFromZero);
                            }
                            else
                                UnitAmount = IsTaxExclusive ? taxexc : taxinc;
                        }

                        // The card's volume discount becomes the line discount, or 0 when there
                        // are no selling details.
                        PercentDiscount = cardSellingDetail != null ? (decimal) cardSellingDetail.VolumeDiscount : 0;
                    }
                    else
                    {
                        PercentDiscount = 0;
                    }
                }
                else
                {
                    // Clearing the item resets id, location, unit price, discount and tax code;
                    // assigning null to Location also nulls LocationId.
                    ItemId = null;
                    Location = null;
                    if (IsForeignSale)
                        UnitAmountForeign = 0;
                    else
                        UnitAmount = 0;
                    PercentDiscount = 0;
                    TaxCode = null;
                }
            }
        }

        public string ItemDescription
        {
            get
            {
                // No item gives an empty description.
                if (Item != null)
                {
                    return Item.ItemDescription;
                }

                return string.Empty;
            }
        }

        [BusinessEntityPropertyMapping("TotalAmount")]
        public decimal ItemTotal
        {
            get
            {
                return Amount;
            }
            set
            {
                // A total whose sign differs from the count flips the count, e.g. -60 on 3 units
                // makes the count -3; the UnitCount setter rebuilds Amount, which the last line
                // overwrites.
                if ((UnitCount < 0 && value > 0) || (UnitCount > 0 && value < 0))
                    UnitCount = -UnitCount;
                // With a zero count or zero unit price only the total is stored.
                if (UnitCount != 0 && UnitAmount != 0)
                {
                    // Time layout keeps the discount and sets the unit price of the current mode
                    // to |total / count|, e.g. 90 over 4 units gives 22.5.
                    if (ParentSale != null && ParentSale.EnterSalesLayoutType == LayoutType.Time)
                    {
                        if (IsTaxExclusive)
                            BusinessObject.UnitAmount.Value = Math.Round(Math.Abs(value/UnitCount), 6,
                                                                         MidpointRounding.AwayFromZero);
                        else
                            BusinessObject.UnitAmountInclusive = Math.Round(Math.Abs(value/UnitCount), 6,
                                                                            MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        // Other layouts keep the price and derive the discount: 4 units at 25 is
                        // 100, so a total of 90 gives (100 − 90) / 100 × 100 = 10%.
                        var unitPrice = UnitCount*UnitAmount;
                        PercentDiscount = (unitPrice - value)/unitPrice*100;
                    }
                }
                // The entered total is stored last, replacing any amount the setters above
                // computed.
                Amount = value;
            }
        }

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
                    UnitCount = -UnitCount;
                if (UnitCount != 0)
                {
                    // A foreign unit price that is null is treated as 0, so it does not pass this
                    // check.
                    if ((UnitAmountForeign ?? 0) != 0)
                    {
                        if (ParentSale != null && ParentSale.EnterSalesLayoutType == LayoutType.Time)
                        {
                            if (IsTaxExclusive)
                                BusinessObject.UnitAmountForeign = Math.Round(Math.Abs(value/UnitCount), 6,
                                                                             MidpointRounding.AwayFromZero);
                            else
                                BusinessObject.UnitAmountInclusiveForeign = Math.Round(Math.Abs(value/UnitCount), 6,
                                                                                MidpointRounding.AwayFromZero);
                            // The foreign unit price was written directly, so the local one is
                            // rederived from it.
                            CalculateUnitAmountFromUnitAmountForeign();
                        }
                        else
                        {
                            // Non-time layouts derive the discount from the foreign gross, as
                            // ItemTotal does in local terms.
                            var unitPrice = UnitCount*(UnitAmountForeign ?? 0);
                            PercentDiscount = (unitPrice - value)/unitPrice*100;
                        }
                    }
                }
                // The foreign total is stored last, over any amount the setters above computed.
                AmountForeign = value;
            }
        }

        /// <summary>
        /// Fills the unit price field the new tax mode reads, so the UnitAmount getter has a value
        /// after the switch, and then runs the base.
        /// </summary>
        protected override void PreIsTaxExclusiveSet(bool changeIsExclusiveTo)
        {
            // False means moving to tax-inclusive; an inclusive price already stored is kept as it
            // is.
            if (changeIsExclusiveTo == false)
            {
                // From Tax Inc

                if (BusinessObject.UnitAmountInclusive == null)
                {
                    // With units and a discount other than 100%, the inclusive unit price is
                    // backed out of the tax-inclusive total, amount plus effective tax.
                    if (BusinessObject.UnitCount != 0 && BusinessObject.PercentDiscount != 100)
                    {
                        if (IsForeignSale)
                        {
                            // A null tax-inclusive foreign total leaves the inclusive foreign
                            // price null, and the local inclusive price then becomes 0.
                            BusinessObject.UnitAmountInclusiveForeign =
                                GetTaxIncAmountForeign(BusinessObject) == null
                                    ? (decimal?) null
                                    : CalcUnitPrice(BusinessObject.UnitCount,
                                                    GetTaxIncAmountForeign(BusinessObject) ?? 0,
                                                    BusinessObject.PercentDiscount);
                            BusinessObject.UnitAmountInclusive =
                                Math.Round((BusinessObject.UnitAmountInclusiveForeign ?? 0) / ParentExchangeRate, 6,
                                           MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive = CalcUnitPrice(BusinessObject.UnitCount,
                                                                               GetTaxIncAmount(BusinessObject),
                                                                               BusinessObject.PercentDiscount);
                        }
                    }
                    else
                    {
                        // Without units, or at 100% discount, the inclusive price is the exclusive
                        // unit price plus its unit tax.
                        if (IsForeignSale)
                        {
                            BusinessObject.UnitAmountInclusiveForeign =
                                Math.Round((BusinessObject.UnitAmountForeign ?? 0) + GetUnitTaxAmount(BusinessObject.UnitAmountForeign ?? 0), 6,
                                           MidpointRounding.AwayFromZero);
                            BusinessObject.UnitAmountInclusive =
                                Math.Round((BusinessObject.UnitAmountInclusiveForeign ?? 0)/ParentExchangeRate, 6,
                                           MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            BusinessObject.UnitAmountInclusive = Math.Round(BusinessObject.UnitAmount.Value +
                                                                            GetUnitTaxAmount(
                                                                                BusinessObject.UnitAmount.
                                                                                    Value), 6,
                                                                            MidpointRounding.AwayFromZero);
                        }
                    }
                }
            }
            else
            {
                // to Tax Exc
                if (UnitCount == 0)
                {
                    // Moving to exclusive rebuilds the exclusive price only when there are no
                    // units, from the inclusive price minus its unit tax; with units the stored
                    // exclusive price is kept.
                    if (IsForeignSale)
                    {
                        BusinessObject.UnitAmountForeign =
                            Math.Round((BusinessObject.UnitAmountInclusiveForeign ?? 0) - GetUnitTaxAmount(BusinessObject.UnitAmountInclusiveForeign ?? 0), 6,
                                       MidpointRounding.AwayFromZero);
                        BusinessObject.UnitAmount.Value =
                            Math.Round((BusinessObject.UnitAmountForeign ?? 0) / ParentExchangeRate, 6,
                                       MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmount.Value = Math.Round((BusinessObject.UnitAmountInclusive ?? 0) -
                                                                     GetUnitTaxAmount(
                                                                         BusinessObject.UnitAmountInclusive ?? 0),
                                                                     6, MidpointRounding.AwayFromZero);
                    }
                }
            }
            // The base runs after the item-specific unit price work.
            base.PreIsTaxExclusiveSet(changeIsExclusiveTo);
        }

        /// <summary>
        /// Line amount plus effective tax, with 0 tax when there is no transaction, e.g. 100 and 10
        /// gives 110.
        /// </summary>
        internal static decimal GetTaxIncAmount(ISaleEventFinancialLine line)
        {
            var amt = line.Amount.Value;
            var tax = line.TaxTransaction != null ? line.TaxTransaction.EffectiveTaxAmount.Value : 0;
            return amt + tax;
        }

        /// <summary>
        /// Uses lifted decimal? addition, so a null foreign amount or null foreign tax makes the
        /// result null.
        /// </summary>
        internal static decimal? GetTaxIncAmountForeign(ISaleEventFinancialLine line)
        {
            var amt = line.AmountForeign;
            var tax = line.TaxTransaction != null ? line.TaxTransaction.EffectiveTaxAmountForeign : 0;
            return amt + tax;
        }

        #endregion
    }
    // ReSharper restore ClassNeverInstantiated.Global
}
// ReSharper restore UnusedMember.Global
