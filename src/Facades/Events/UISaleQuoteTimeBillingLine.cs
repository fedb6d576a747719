/*
 * Wraps an ISaleQuoteTimeBillingLine business object as a UI line on a sale quote and keeps its
 * two unit prices in step: UnitAmount (tax exclusive) and UnitAmountInclusive, chosen by
 * IsTaxExclusive, with Amount recomputed as count times unit price. Picking an Activity fills the
 * income account, rate, tax code and description from it. Picking an ItemActivity with a negative
 * Id replaces this line in the parent quote with an item line. Activity and item-activity objects
 * are cached lazily and dropped by the ActivityId setter when their Id no longer matches.
 */
using System;

using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UISaleQuoteTimeBillingLine : UISaleQuoteFinancialLine, IUITimeBillingLine, IUIObject<ISaleQuoteTimeBillingLine>
    {
        public UISaleQuoteTimeBillingLine()
        {
        }

        public UISaleQuoteTimeBillingLine(ISaleQuoteTimeBillingLine saleQuoteLine) : base(saleQuoteLine)
        {
        }

        /// <summary>
        /// Tax code picked by the Activity setter: the parent quote's customer tax code when set,
        /// otherwise the activity's sold tax code.
        /// </summary>
        private UITaxCode _activityTaxCode;

        /// <summary>
        /// Each read calls Context.CreateService; unlike the tax services below, no instance is
        /// kept on this line.
        /// </summary>
        public ISaleQuoteService SaleQuoteService
        {
            get { return Context.CreateService<ISaleQuoteService>(); }
        }

        public IItemService ItemService
        {
            get { return Context.CreateService<IItemService>(); }
        }

        public IActivityService ActivityService
        {
            get { return Context.CreateService<IActivityService>(); }
        }

        private IPresentationLookupService ItemActivityLookupService
        {
            get { return Context.CreateService<IPresentationLookupService>(); }
        }

        /// <summary>
        /// Before the tax mode flips, fills the stored price for the target mode. Switching to
        /// exclusive with Amount 100 and UnitCount 3 gives UnitAmount 33.333333 (six places,
        /// midpoint away from zero). Switching to inclusive with Amount 100, TaxAmount 10 and
        /// UnitCount 4 gives UnitAmountInclusive 27.5.
        /// </summary>
        protected override void PreIsTaxExclusiveSet(decimal taxAmount, bool changeIsExlusiveTo)
        {
            if (changeIsExlusiveTo)
            {
                // A zero count cannot divide Amount, so the price is instead derived from the
                // other unit price and the tax on it.
                if (BusinessObject.UnitCount != 0m)
                {
                    BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.Amount.Value / BusinessObject.UnitCount, 6,
                                                                    MidpointRounding.AwayFromZero);
                }
                else
                {
                    BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.UnitAmountInclusive.GetValueOrDefault() - SaleTimeBillingLineUitlities.GetTaxAmount(Context, TaxCode, BusinessObject.UnitAmountInclusive.GetValueOrDefault(), IsTaxExclusive), 6, MidpointRounding.AwayFromZero);
                }
            }
            else if (BusinessObject.UnitAmountInclusive == null)
            {
                if (BusinessObject.UnitCount != 0m)
                {
                    BusinessObject.UnitAmountInclusive = decimal.Round((BusinessObject.Amount.Value + TaxAmount) / BusinessObject.UnitCount, 6, MidpointRounding.AwayFromZero);
                }
                else
                {
                    BusinessObject.UnitAmountInclusive = decimal.Round(BusinessObject.UnitAmount.Value + SaleTimeBillingLineUitlities.GetTaxAmount(Context, TaxCode, BusinessObject.UnitAmount.Value, IsTaxExclusive), 6, MidpointRounding.AwayFromZero);
                }
            }
            
            base.PreIsTaxExclusiveSet(taxAmount, changeIsExlusiveTo);
        }

        /// <summary>
        /// Uses an as-cast, so this is null if the base holds another entity type.
        /// </summary>
        public new ISaleQuoteTimeBillingLine BusinessObject
        {
            get { return base.BusinessObject as ISaleQuoteTimeBillingLine; }
        }

        public new void InjectBusinessObject(ISaleQuoteTimeBillingLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Sets the cache only; ActivityId and the business object are not touched.
        /// </summary>
        public void InjectUIItemActivityLookup(UIItemActivityLookup itemActivity)
        {
            _itemActivity = itemActivity;
        }

        public void InjectActivity(UIActivity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// The getter builds the activity lazily from ActivityId. In the setter, TaxCode must be
        /// assigned before the tax transaction and the IsTaxExclusive branch that use it.
        /// </summary>
        [BusinessEntityPropertyMapping("ActivityId")]
        public UIActivity Activity
        {
            get
            {
                if (_activity == null)
                {
                    _activity = this.BuildUIObject<IIntActivityService, IActivity, UIActivity>(BusinessObject.ActivityId);
                }
                return _activity;
            }
            set
            {
                _activity = value;
                
                ActivityId = value != null ? value.Id : new int?();

                if (value != null)
                {
                    _activity = value;
                    BusinessObject.ActivityId = value.Id;
                    BusinessObject.AccountId = value.IncomeAccount != null
                                                   ? value.IncomeAccount.Id
                                                   : value.BusinessObject.IncomeAccountId;

                    decimal unitRate;
                    // Customer billing rates come from the activity service, keyed by activity and
                    // the parent quote's card; otherwise the activity's own Rate, or 0 when it has
                    // none.
                    if (_activity != null && _activity.IsCustomerBillingRate)
                    {
                        unitRate = ActivityService.GetDefaultRate(_activity.Id, null, ParentSale.Card.Id);
                    }
                    else
                    {
                        unitRate = value.Rate.HasValue ? value.Rate.Value : 0;
                    }

                    // When SoldTaxCode is null, SoldTaxCodeId must hold a value, since .Value is
                    // read directly.
                    var taxCodeId = value.SoldTaxCode != null
                                        ? value.SoldTaxCode.Id
                                        : value.BusinessObject.SoldTaxCodeId.Value;

                    var taxCode = TaxCodeService.GetItemById(taxCodeId);
                    _activityTaxCode = ParentSale.CustomerTaxCode ?? new UITaxCode(taxCode);

                    TaxCode = _activityTaxCode;

                    // Tax is computed on the bare rate; in inclusive mode it is added on top, so
                    // rate 50 with effective tax 5 gives UnitAmount 55.
                    var taxTransaction = TaxService.CreateTaxTransaction(_activityTaxCode.BusinessObject,
                                                                         DateUtility.TodayForClient(), unitRate, true, true,
                                                                         null);

                    if (IsTaxExclusive)
                    {
                        // Assigning UnitAmount also recomputes Amount through its setter.
                        UnitAmount = unitRate;
                    }
                    else
                    {
                        UnitAmount = unitRate + taxTransaction.EffectiveTaxAmount.Value;
                    }

					DefaultDescription = value.UseDescription ? value.Description : value.ActivityName;
                    return;
                }

                // Clearing the activity zeroes the unit price, so Amount becomes UnitCount times
                // 0.
                BusinessObject.ActivityId = null;
                UnitAmount = 0m;
            }
        }

        /// <summary>
        /// Cached activity objects with a different Id are dropped so their getters rebuild them;
        /// the business object is written only when the value changes.
        /// </summary>
        public int? ActivityId
        {
            get { return BusinessObject.ActivityId; }
            set
            {
                if (_activity != null && _activity.Id != value)
                {
                    _activity = null;
                }

                if (_itemActivity != null && _itemActivity.Id != value)
                {
                    _itemActivity = null;
                }

                if(BusinessObject != null && BusinessObject.ActivityId != value)
                    BusinessObject.ActivityId = value;
            }
        }


        private UIItemActivityLookup _itemActivity;

        /// <summary>
        /// Shares the ActivityId mapping with Activity; both views describe the same stored Id.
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
                        IItemActivityLookup itemActivityLookup = SaleTimeBillingLineUitlities.GetItemActivityLookup(Context, ActivityId);
                        _itemActivity = this.BuildUIObject<IItemActivityLookup,UIItemActivityLookup>(itemActivityLookup);
                    }
                }
                return _itemActivity;
            }
            set
            {
                // The same reference is ignored, so reassigning does not repeat activity setup or
                // line replacement.
                if (_itemActivity == value)
                    return;

                _itemActivity = value;
                if (_itemActivity != null)
                {
                    // A non-negative Id loads the full activity, and the Activity setter then
                    // applies rate, tax code and description.
                    if (_itemActivity.Id >= 0)
                    {
                        ActivityId = _itemActivity.Id;

                        Activity = this.BuildUIObject<IActivity, UIActivity>(ActivityService.GetItemById(value.Id));
                    }
                    else
                    {
                        // A negative Id turns this line into an item line: the index of this line
                        // is found by comparing business objects with Equals, the removal event
                        // fires for the old line, and the new line takes the same slot.
                        var itemLine = this.BuildUIObject<ISaleQuoteItemLine, UISaleQuoteItemLine>(SaleQuoteService.GetNewItemLine());
                            
                        int i = 0;
                        foreach (UISaleQuoteLineBase line in ParentSale.Lines)
                        {
                            if (line.BusinessObject.Equals(BusinessObject))
                                break;

                            i++;
                        }

                        ParentSale.Lines.InvokeItemRemovedEvent(ParentSale.Lines[i]);
                        // The item line is attached to the parent quote before it enters the list
                        // and before it copies values from this line.
                        itemLine.InjectParentUIQuote(ParentSale);
                        ParentSale.Lines[i] = itemLine;

                        itemLine.CopyFromTimeBillingLine(this);
                    }
                }
            }
        }

        /// <summary>
        /// Kept to two places with banker's rounding, so 1.005 is stored as 1.00. The setter still
        /// writes when the value is zero, so Amount is reset to 0 even if the count was already 0.
        /// </summary>
        public decimal UnitCount
        {
            get { return decimal.Round(BusinessObject.UnitCount, 2); }
            set
            {
                if (BusinessObject.UnitCount != value || value == 0)
                {
                    BusinessObject.UnitCount = decimal.Round(value, 2);
                    Amount = UnitAmount * BusinessObject.UnitCount;
                }
            }
        }

        /// <summary>
        /// Returns the price for the current tax mode, rounded to six places. The setter compares
        /// against that rounded value, writes only the current mode's field, and recomputes Amount.
        /// </summary>
        public decimal UnitAmount
        {
            get
            {
                decimal result;
                if (IsTaxExclusive)
                {
                    result = decimal.Round(BusinessObject.UnitAmount.Value, 6);
                }
                else
                {
                    result = decimal.Round(BusinessObject.UnitAmountInclusive.GetValueOrDefault(), 6);
                }
                return result;
            }
            set
            {
                if (UnitAmount != value)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmount.Value = value;
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = value;
                    }
                    Amount = UnitCount * value;
                }
            }
        }

        /// <summary>
        /// Unlike UnitAmount, this setter has no change check and leaves Amount unchanged.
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

        /// <summary>
        /// Derives the unit price from a total and matches the count's sign to it: with UnitCount
        /// 3, setting -90 stores unit price 30 and flips the count to -3. With a zero count only
        /// Amount is set.
        /// </summary>
        public decimal ItemTotal
        {
            get { return Amount; }
            set
            {
                if (UnitCount != 0)
                {
                    if (IsTaxExclusive)
                    {
                        BusinessObject.UnitAmount.Value = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        BusinessObject.UnitAmountInclusive = decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
                    }
                    if ((UnitCount < 0 && value > 0) || (UnitCount > 0 && value < 0))
                    {
                        // The UnitCount setter recomputes Amount here; the assignment below then
                        // sets it to the requested total again.
                        UnitCount = -UnitCount;
                    }
                }
                Amount = value;
            }
        }

        public DateTime? Date
        {
            get { return BusinessObject.Date; }
            // Dates are stored with Unspecified kind.
            set { BusinessObject.Date = DateUtility.ToKind(value, DateTimeKind.Unspecified); }
        }

        public decimal CostOfSales
        {
            get { return BusinessObject.CostOfSales; }
            set { BusinessObject.CostOfSales = value; }
        }

        /// <summary>
        /// After the base recalculates tax, the unit prices are resynchronised.
        /// </summary>
        public override void CalculateTaxableAmount()
        {
            base.CalculateTaxableAmount();
            TaxAmountChanged();
        }

        protected override void CalculateTaxAmount(UITaxCode taxCode)
        {
            base.CalculateTaxAmount(taxCode);
            TaxAmountChanged();
        }

        /// <summary>
        /// In inclusive mode, derives the exclusive unit price from the business object's Amount,
        /// or from the inclusive price minus its tax when the count is zero. In exclusive mode it
        /// nulls the inclusive price so PreIsTaxExclusiveSet rebuilds it on the next switch.
        /// </summary>
        private void TaxAmountChanged()
        {
            if (!IsTaxExclusive)
            {
                if (BusinessObject.UnitCount != 0m)
                {
                    BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.Amount.Value / BusinessObject.UnitCount, 6,
                                                                    MidpointRounding.AwayFromZero);
                }
                else
                {
                    BusinessObject.UnitAmount.Value = decimal.Round(BusinessObject.UnitAmountInclusive.GetValueOrDefault() - SaleTimeBillingLineUitlities.GetTaxAmount(Context, TaxCode, BusinessObject.UnitAmountInclusive.GetValueOrDefault(), IsTaxExclusive), 6, MidpointRounding.AwayFromZero);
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

        private UIActivity _activity;

        /// <summary>
        /// The tax services are cached per instance, created from this line's own context.
        /// </summary>
        private ITaxCodeService TaxCodeService
        {
            get { return _taxCodeService ?? (_taxCodeService = Context.CreateService<ITaxCodeService>()); }
        }

        private ITaxServiceLocal TaxService
        {
            get { return _taxService ?? (_taxService = Context.CreateService<ITaxServiceLocal>()); }
        }

        private ITaxCodeService _taxCodeService;

        private ITaxServiceLocal _taxService;

        /// <summary>
        /// Copies only when the item line's activity has a positive Id, even though the
        /// ItemActivity setter accepts 0. Assigning ItemActivity runs the full activity setup
        /// first. UnitCount is set last so Amount uses the new unit price. Date is copied only when
        /// present.
        /// </summary>
        public void CopyFromItemLine(UISaleQuoteItemLine line)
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
    }
}
