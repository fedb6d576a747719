/*
 * Keeps a time-billing sale line in step with its business object. Unit price, tax-inclusive unit
 * price, unit count and total are each derived from the others whenever one of them is edited. A
 * static helper class adds tax and activity-lookup calls to the UI context, which the line uses
 * when it switches between tax-exclusive and tax-inclusive pricing and when it loads an activity.
 * The activity and item-activity objects are cached in private fields, and those caches are
 * cleared when ActivityId changes to a different id. Choosing an item activity with a negative id
 * replaces this line in the parent sale with a new item line at the same position.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Entities.TimeBilling;
    using VALNEVIK.Huxley.API.QueryParameters;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.API.Services.TimeBilling;
    using VALNEVIK.Huxley.Business.Entities;
    using VALNEVIK.Huxley.Business.Entities.TimeBilling;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Constants;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
    using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
    using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.UI.Resources.Forms.Accounting.SaleEventLine;
    using VALNEVIK.Huxley.UI.Resources.Forms.Shared;
    using VALNEVIK.Huxley.Utilities;

    internal static class SaleTimeBillingLineUitlities
    {
        /// <summary>
        /// Returns zero when there is no tax code or the context yields no tax service. Otherwise
        /// it returns the effective tax of a transaction dated today for unitAmount. Withholding
        /// tax codes round that tax to whole units, so 12.4 becomes 12, and decimal.Round's default
        /// to-even rule also turns 12.5 into 12.
        /// </summary>
        public static decimal GetTaxAmount(this IUIContext context, UITaxCode taxCode, decimal unitAmount, bool isTaxExclusive)
        {
            decimal result = 0;
            if (taxCode != null)
            {
                var taxService = context.CreateService<ITaxServiceLocal>();

                if (taxService != null)
                {
                    result = taxService.CreateTaxTransaction(taxCode.BusinessObject,
                        DateUtility.TodayForClient(), unitAmount, isTaxExclusive).EffectiveTaxAmount.Value;

                    if (taxCode.CodeType == TaxCodeType.WithholdingTaxExclusive 
                    || taxCode.CodeType == TaxCodeType.WithholdingTaxInclusive)
                    {
                        result = decimal.Round(result, 0);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the context's cached lookup data first and falls back to the presentation lookup
        /// service. activityId must have a value, because the fallback call reads activityId.Value.
        /// </summary>
        public static IItemActivityLookup GetItemActivityLookup(this IUIContext context, int? activityId)
        {
            IEnumerable<IItemActivityLookup> cachedLookups;
            if (context.TryGetLookupData(out cachedLookups))
            {
                // The match also requires the Activity time-billing type, so a cached lookup of
                // another type that shares the id is not returned.
                var cachedItemActivity = cachedLookups.FirstOrDefault(l => l.Id == activityId.Value && l.TimeBillingType == TimeBillingSaleType.Activity);
                if (cachedItemActivity != null)
                {
                    return cachedItemActivity;
                }
            }

            return context.CreateService<IPresentationLookupService>().GetTimeBillingSaleActivityLookupById(activityId.Value);
        }

    }

    public class UISaleEventTimeBillingLine : UISaleEventFinancialLine, IUITimeBillingLine, IUIObject<ISaleEventTimeBillingLine>
    {
        /// <summary>
        /// Backing cache for ItemActivity. It is filled lazily from ActivityId or by injection, and
        /// the ActivityId setter drops it when the ids differ.
        /// </summary>
        private UIItemActivityLookup _itemActivity;
        /// <summary>
        /// Backing cache for Activity, filled lazily, by injection or by SetActivity.
        /// </summary>
        private UIActivity _activity;

        public UISaleEventTimeBillingLine()
        {
        }

        public UISaleEventTimeBillingLine(ISaleEventTimeBillingLine saleEventLine)
            : base(saleEventLine)
        {
        }

        public ISaleEventService SaleEventService
        {
            // Each read asks the context for a service; nothing is cached here.
            get { return Context.CreateService<ISaleEventService>(); }
        }

        public IItemService ItemService
        {
            get { return Context.CreateService<IItemService>(); }
        }

        public IActivityService ActivityService
        {
            get { return Context.CreateService<IActivityService>(); }
        }

        public new void InjectBusinessObject(ISaleEventTimeBillingLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectUIItemActivityLookup(UIItemActivityLookup itemActivity)
        {
            // Only sets the cache; unlike the ItemActivity setter, it leaves ActivityId and the
            // business object untouched.
            _itemActivity = itemActivity;
        }

        public void InjectActivity(UIActivity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Fills in the unit price for the pricing mode being switched to, before the switch
        /// happens. A missing inclusive price is derived from (Amount + TaxAmount) / UnitCount. An
        /// exclusive price is derived from Amount / UnitCount. When the count is zero, tax computed
        /// on the single unit price is added or subtracted instead. Every result is rounded to six
        /// places away from zero.
        /// </summary>
        protected override void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
            if (!changeIsExlusiveTo)
            {
                if (!BusinessObject.UnitAmountInclusive.HasValue)
                {
                    if (BusinessObject.UnitCount != 0)
                    {
                        // For example, Amount 100, TaxAmount 10 and UnitCount 4 give an inclusive
                        // unit price of 27.5.
                        BusinessObject.UnitAmountInclusive = decimal.Round(((BusinessObject.Amount.Value + TaxAmount) / BusinessObject.UnitCount), 6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = decimal.Round(BusinessObject.UnitAmount.Value + Context.GetTaxAmount(TaxCode, BusinessObject.UnitAmount.Value, IsTaxExclusive), 6, MidpointRounding.AwayFromZero);
                    }
                }
            }
            else
            {
                if (BusinessObject.UnitCount != 0)
                {
                    BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.Amount.Value) / BusinessObject.UnitCount, 6, MidpointRounding.AwayFromZero);
               }
                else
                {
                    BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) - Context.GetTaxAmount(TaxCode, BusinessObject.UnitAmountInclusive.GetValueOrDefault(0), IsTaxExclusive), 6, MidpointRounding.AwayFromZero);
                }
            }
            base.PreIsTaxExclusiveSet(changeIsExlusiveTo);
        }

        /// <summary>
        /// Yields null when the base object is not a time-billing line.
        /// </summary>
        public new ISaleEventTimeBillingLine BusinessObject
        {
            get { return base.BusinessObject as ISaleEventTimeBillingLine; }
        }

        /// <summary>
        /// The getter builds the object lazily from ActivityId through the cached lookup or the
        /// service, and it stays null while ActivityId has no value.
        /// </summary>
        [BusinessEntityPropertyMapping("ActivityId")]
        public UIItemActivityLookup ItemActivity
        {
            get
            {
                if (_itemActivity == null)
                {
                    if (ActivityId.HasValue)
                    {
                        var activity = Context.GetItemActivityLookup(ActivityId);
                        _itemActivity = BuildUIObject<IItemActivityLookup, UIItemActivityLookup>(activity);
                    }
                }
                return _itemActivity;
            }
            set
            {
                // Reference equality prevents the line replacement or the activity reload from
                // running again for the same object.
                if (_itemActivity == value)
                    return;

                _itemActivity = value;

                // Assigning null only clears the cache; ActivityId and Activity keep their values.
                if (_itemActivity != null)
                {
                    // A negative id turns this line into an item line. Its position is found by
                    // comparing business objects.
                    if (_itemActivity.Id < 0)
                    {
                        var saleEventItem = BuildUIObject<ISaleEventItemLine, UISaleEventItemLine>(SaleEventService.GetNewItemLine());
                        var index = 0;
                        foreach (UISaleEventLineBase saleEventLine in ParentSale.Lines)
                        {
                            if (saleEventLine.BusinessObject.Equals(BusinessObject))
                            {
                                break;
                            }
                            index++;
                        }

                        // The removal event for the old line is raised before its slot is
                        // overwritten. The new line then gets its parent, takes the same index,
                        // and copies its fields from this line.
                        ParentSale.Lines.InvokeItemRemovedEvent(ParentSale.Lines[index]);
                        
                        saleEventItem.InjectParentUIEvent(ParentSale);
                        ParentSale.Lines[index] = saleEventItem;
                        saleEventItem.CopyFromTimeBillingLine(this);
                    }
                    else
                    {
                        // Assigning through the Activity setter runs SetActivity with its
                        // defaults, which resets the account, rate, tax code, unit price and
                        // description.
                        ActivityId = _itemActivity.Id;
                        var activity= ActivityService.GetItemById(value.Id);
                        Activity = BuildUIObject<IActivity, UIActivity>(activity);
                    }
                }
            }
        }

        /// <summary>
        /// When the activity is billed at the customer rate, the rate is defaultRate or the
        /// service's default rate for this activity and the sale's card; otherwise it is the
        /// activity's own rate or 0. The parent sale's customer tax code takes precedence over the
        /// activity's sold tax code. With isSetTax false, the tax code is still used for pricing,
        /// but the line's TaxCode is left as it is.
        /// </summary>
        public void SetActivity(UIActivity value, decimal? defaultRate = null, bool isSetTax = true)
        {
            // The cache is set before the ActivityId setter runs, so that setter's id check keeps
            // it; a cached item activity with a different id is dropped.
            _activity = value;

            if (value != null)
            {
                ActivityId = value.Id;
            }
            else
            {
                ActivityId = null;
            }
            if (value != null)
            {
                _activity = value;

                BusinessObject.ActivityId = value.Id;

                BusinessObject.AccountId = value.BusinessObject.IncomeAccountId;
                decimal rate;
                if (_activity != null && _activity.IsCustomerBillingRate)
                {
                    rate = defaultRate ?? ActivityService.GetDefaultRate(_activity.Id, null,ParentSale.Card.Id);
                }
                else
                {
                rate = value.Rate ?? 0;
                }
                // Falls back to the business object's SoldTaxCodeId, which must then have a value.
                var taxCodeId = value.SoldTaxCode != null ? value.SoldTaxCode.Id : value.BusinessObject.SoldTaxCodeId.Value;
                var taxCode = ParentSale.CustomerTaxCode ?? BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(taxCodeId);
                if (isSetTax)
                {
                    TaxCode = taxCode;
                }
                // The rate is treated as tax-exclusive. A tax-inclusive line therefore gets rate
                // plus tax: a rate of 50 that bears 5 of tax yields 55.
                var taxTransaction = TaxService.CreateTaxTransaction(taxCode.BusinessObject, DateUtility.TodayForClient(), rate, true);
                if (IsTaxExclusive)
                {
                    // The UnitAmount setter also recomputes Amount from the current unit count.
                    UnitAmount = rate;
                }
                else
                {
                    UnitAmount = rate + taxTransaction.EffectiveTaxAmount.Value;
                }
                DefaultDescription = value.UseDescription ? value.Description : value.ActivityName;
            }
            else
            {
                // Clearing the activity zeroes the unit price, and through the UnitAmount setter
                // also the Amount.
                BusinessObject.ActivityId = null;
                UnitAmount = 0;
            }
        }
        [BusinessEntityPropertyMapping("ActivityId")]
        public UIActivity Activity
        {
            get
            {
                if (_activity == null)
                {
                    _activity = BuildUIObject<IIntActivityService, IActivity, UIActivity>(BusinessObject.ActivityId);
                }
                return _activity;
            }
            set
            {
                SetActivity(value);
            }
        }

        public int? ActivityId
        {
            get { return BusinessObject.ActivityId; }
            set
            {
                // Caches holding a different id are cleared so the getters reload them. The
                // business object is written only when its value actually changes.
                if (_activity != null && _activity.Id != value)
                    _activity = null;

                if (_itemActivity != null && _itemActivity.Id != value)
                    _itemActivity = null;

                if (this.BusinessObject != null)
                {
                    if (this.BusinessObject.ActivityId != value)
                        this.BusinessObject.ActivityId = value;
                }
            }
        }

        public decimal UnitCount
        {
            // The count is held to two decimals: 1.256 is stored and read as 1.26.
            get { return decimal.Round(BusinessObject.UnitCount, 2); }
            set
            {
                // A value of zero always passes, even when unchanged, so Amount is reset to zero.
                if ((BusinessObject.UnitCount != value) || (value == 0))
                {
                    BusinessObject.UnitCount = decimal.Round(value, 2);
                    // Uses the rounded count, so the total equals the stored count times the price.
                    Amount = UnitAmount * BusinessObject.UnitCount;
                }
            }
        }

        public decimal UnitAmount
        {
            get
            {
                // Returns the exclusive or inclusive price according to the pricing mode, rounded
                // to six places; a missing inclusive price reads as 0.
                return decimal.Round(IsTaxExclusive ? BusinessObject.UnitAmount.Value : BusinessObject.UnitAmountInclusive ?? 0, 6);
            }
            set
            {
                if (IsTaxExclusive)
                {
                    if (BusinessObject.UnitAmount != null && BusinessObject.UnitAmount.Value != value)
                    {
                        BusinessObject.UnitAmount.Value = value;
                        // Clearing the inclusive price makes PreIsTaxExclusiveSet derive it afresh
                        // on the next switch to inclusive pricing.
                        BusinessObject.UnitAmountInclusive = null;
                    }
                }
                else
                {
                    if (BusinessObject != null && BusinessObject.UnitAmountInclusive != value)
                    {
                        BusinessObject.UnitAmountInclusive = value;
                    }
                }
                // Amount is recomputed even when the price did not change.
                this.Amount = UnitCount*value;
            }
        }

        /// <summary>
        /// Writes the price for the current mode without recomputing Amount or clearing the
        /// inclusive price, unlike UnitAmount.
        /// </summary>
        public decimal UnitRate
        {
            get { return UnitAmount; }
            set
            {
                if (IsTaxExclusive)
                {
                    BusinessObject.UnitAmount.Value = value;
                }
                else
                {
                    BusinessObject.UnitAmountInclusive = value;
                }
            }
        }

        public decimal ItemTotal
        {
            get { return Amount; }
            set
            {
                // Works backwards from the total: the unit price becomes |total / count| rounded
                // to six places, and the count's sign is flipped to match the total. A total of
                // -30 with a count of 3 gives a price of 10 and a count of -3. With a zero count,
                // only Amount is set.
                if (UnitCount != 0)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmount.Value = decimal.Round(Math.Abs(value/UnitCount), 6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = decimal.Round(Math.Abs(value/UnitCount), 6, MidpointRounding.AwayFromZero);
                    }

                    if ((UnitCount < 0) && (value > 0) || (UnitCount > 0) && (value < 0))
                    {
                        UnitCount = -UnitCount;
                    }
                }
                // This runs last because the UnitCount setter above recomputes Amount as price
                // times count; assigning here keeps the total exactly as entered.
                this.Amount = value;
            }
        }

        public DateTime? Date
        {
            get { return BusinessObject.Date; }
            // The kind is marked Unspecified without shifting the clock time, so Local or Utc
            // markers are not stored.
            set { BusinessObject.Date = value != null ? new Nullable<DateTime>(DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified)) : default(DateTime?); }
        }

        public decimal CostOfSales
        {
            get { return BusinessObject.CostOfSales; }
            set
            {
                BusinessObject.CostOfSales = value;
            }
        }

        public override void CalculateTaxableAmount()
        {
            base.CalculateTaxableAmount();
            // Resynchronises the unit prices after the base class has recalculated tax.
            this.TaxAmountChanged();
        }

        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            base.CalculateTaxAmount(taxCode);
            this.TaxAmountChanged();
        }

        /// <summary>
        /// In inclusive mode, the exclusive unit price is recomputed from Amount / UnitCount, or
        /// from the inclusive price minus its tax when the count is zero. In exclusive mode, the
        /// inclusive price is cleared so it is derived again later.
        /// </summary>
        private void TaxAmountChanged()
        {
            if (!IsTaxExclusive)
            {
                if (BusinessObject.UnitCount != 0)
                {
                    BusinessObject.UnitAmount.Value = decimal.Round(((BusinessObject.Amount.Value) / BusinessObject.UnitCount), 6, MidpointRounding.AwayFromZero);
                }
                else
                {
                    BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) - Context.GetTaxAmount(TaxCode, BusinessObject.UnitAmountInclusive.GetValueOrDefault(0), IsTaxExclusive), 6, MidpointRounding.AwayFromZero);
                }
            }
            else
            {
                BusinessObject.UnitAmountInclusive = null;
            }
        }

        public void SetupTimeBillingLine()
        {
        }

        /// <summary>
        /// Copies only from an item line whose item activity has a positive id. The activity is set
        /// first, which prices the line. The count is set last, so that when the count changes,
        /// Amount comes from that price.
        /// </summary>
        public void CopyFromItemLine(UISaleEventItemLine line)
        {
            if (line == null)
                return;

            if (line.ItemActivity == null)
                return;

            if (line.ItemActivity.Id <= 0)
                return;

            ItemActivity = line.ItemActivity;
            if (line.Date != null)
            {
                Date = line.Date;
            }
            Job = line.Job;
            UnitCount = line.UnitCount;
        }

        private ITaxServiceLocal TaxService
        {
            // Each read asks the context for a new service.
            get { return Context.CreateService<ITaxServiceLocal>(); }
        }

        /// <summary>
        /// Overrides only to add mappings to the tax transaction's TaxCode and Component; reading
        /// and writing pass straight to the base.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public override UITaxCode TaxCode
        {
            get { return base.TaxCode; }
            set { base.TaxCode = value; }
        }
    }
}
