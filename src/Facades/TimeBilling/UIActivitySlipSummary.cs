using System;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using System.Collections.Generic;

using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    /// <summary>
    /// Wraps one activity slip for billing. Billable figures are derived from units, rate,
    /// adjustment and amounts already billed, while the bill-in values are what the user chooses to
    /// bill now.
    /// </summary>
    public class UIActivitySlipSummary : UIObject<IActivitySlipSummary>, IUICheckable
    {
        private decimal _billinunits;
        private decimal _temporarybill;
        private bool _workinUnits;
        /// <summary>
        /// Dollar mode is the default. WorkinDollar and WorkinUnits always hold opposite values,
        /// since each setter writes both fields.
        /// </summary>
        private bool _workinDollar = true;
        private decimal _adjustmentInUnits;

        private ITaxCode _taxCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIActivitySlipSummary"/> class.
        /// </summary>
        /// <param name="summary">The summary.</param>
        public UIActivitySlipSummary(IActivitySlipSummary summary) : base(summary)
        {
        }

        /// <summary>
        /// Gets the provider card id.
        /// </summary>
        public int ProviderCardId
        {
            get { return BusinessObject.ProviderCardId; }
        }

        /// <summary>
        /// Gets the name of the provider card.
        /// </summary>
        public string ProviderCardName
        {
            get { return BusinessObject.ProviderCardName; }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string Identifier
        {
            get { return BusinessObject.Identifier; }
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public DateTime Date
        {
            get { return BusinessObject.Date; }
        }

        /// <summary>
        /// Gets the customer id.
        /// </summary>
        public int? CustomerId
        {
            get { return BusinessObject.CustomerId; }
        }

        /// <summary>
        /// Gets the activity id.
        /// </summary>
        public int ActivityId
        {
            get { return BusinessObject.ActivityId; }
        }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        public string ActivityName
        {
            get { return BusinessObject.ActivityName; }
        }

        /// <summary>
        /// Gets the unit count.
        /// </summary>
        public decimal UnitCount
        {
            get { return BusinessObject.UnitCount; }
        }

        /// <summary>
        /// Gets the notes.
        /// </summary>
        public string Notes
        {
            get { return BusinessObject.Notes;}
        }

        /// <summary>
        /// Gets the adjustment count.
        /// </summary>
        public decimal AdjustmentCount
        {
            // AdjustmentCount is rounded to 2 places here, but AdjustmentUnits returns the same
            // value unrounded.
            get { return RoundingUtility.Round(BusinessObject.AdjustmentCount, 2); }
        }

        /// <summary>
        /// Gets the already billed count.
        /// </summary>
        public decimal AlreadyBilledCount
        {
            get { return BusinessObject.AlreadyBilledCount;}
        }

        /// <summary>
        /// Gets the rate.
        /// </summary>
        public decimal Rate
        {
            get { return BusinessObject.Rate; }
        }

        /// <summary>
        /// Gets the adjustment amount.
        /// </summary>
        public decimal AdjustmentAmount
        {
            get { return RoundingUtility.Round(BusinessObject.AdjustmentAmount, 2); }
        }

        /// <summary>
        /// Gets the already billed amount.
        /// </summary>
        public decimal AlreadyBilledAmount
        {
            get { return BusinessObject.AlreadyBilledAmount;}
        }

        /// <summary>
        /// Gets the start time.
        /// </summary>
        public DateTime? StartTime
        {
            get { return BusinessObject.StartTime; }
        }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        public DateTime? EndTime
        {
            get { return BusinessObject.EndTime; }
        }

        /// <summary>
        /// Gets the job id.
        /// </summary>
        public int? JobId
        {
            get { return BusinessObject.JobId; }
        }

        /// <summary>
        /// Gets the job identifier.
        /// </summary>
        public string JobIdentifier
        {
            get { return BusinessObject.JobIdentifier; }
        }

        /// <summary>
        /// Gets the name of the customer.
        /// </summary>
        public string CustomerName
        {
            get { return BusinessObject.CustomerName; }
        }

        /// <summary>
        /// Gets the customer identifier.
        /// </summary>
        public string CustomerIdentifier
        {
            get { return BusinessObject.CustomerIdentifier; }
        }

        /// <summary>
        /// Gets the work in progress.
        /// </summary>
        public decimal? WorkInProgress
        {
            get { return BusinessObject.WorkInProgress; }
        }

        /// <summary>
        /// Gets the bill in dollars.
        /// </summary>
        public decimal Actual
        {
            get { return BusinessObject.Actual; }
        }

        /// <summary>
        /// Gets the billed.
        /// </summary>
        public decimal Billed
        {
            get { return BusinessObject.Billed; }
        }

        /// <summary>
        /// Gets the actualin units.
        /// </summary>
        public decimal ActualinUnits
        {
            get { return BusinessObject.UnitCount; }
        }

        /// <summary>
        /// Gets the adjustment units.
        /// </summary>
        public decimal AdjustmentUnits
        {
            get { return BusinessObject.AdjustmentCount; }
        }

        /// <summary>
        /// Gets the billedin units.
        /// </summary>
        public decimal BilledinUnits
        {
            get { return BusinessObject.AlreadyBilledCount; }
        }

        /// <summary>
        /// Gets the activity slip in progress.
        /// </summary>
        public string ActivitySlipInProgress
        {
            get
            {
                return BusinessObject.Date.ToShortDateString() + "  " + BusinessObject.ActivityName + "  " + BusinessObject.ProviderCardName;
            }
        }

        /// <summary>
        /// Gets the job.
        /// </summary>
        public string Job
        {
            get { return BusinessObject.Job; }
        }

        /// <summary>
        /// Gets the billable in dollar.
        /// </summary>
        public decimal BillableInDollar
        {
            // Example: 3 units at 40.00 plus a 10.00 adjustment, less 50.00 already billed, gives
            // 80.00.
            get { return RoundingUtility.Round((BusinessObject.UnitCount * BusinessObject.Rate) + BusinessObject.AdjustmentAmount - BusinessObject.AlreadyBilledAmount, 2); }

        }

        /// <summary>
        /// Gets the billable in units.
        /// </summary>
        public decimal BillableInUnits
        {
            // Example: 3 units plus 1 adjusted unit, less 2 already billed, gives 2 units. This
            // figure is not rounded.
            get { return (BusinessObject.UnitCount + BusinessObject.AdjustmentCount) - BusinessObject.AlreadyBilledCount; }
        }

        /// <summary>
        /// Gets or sets the bill in dollar.
        /// </summary>
        public decimal BillInDollar
        {
            get { return RoundingUtility.Round(BusinessObject.BillInDollar, 2); }

            set
            {
                BusinessObject.BillInDollar = value;
                // Only BillInDollar raises a change notification, so bound views learn of
                // BillInUnits changes through this call.
                InvokeUIPropertyChanged("BillInDollar");
            }
        }

        /// <summary>
        /// Gets or sets the bill in units.
        /// </summary>
        public decimal BillInUnits
        {
            get
            {
                // With a zero rate or zero units, the getter returns the last value stored by the
                // setter.
                if (BusinessObject.Rate != 0 && BusinessObject.UnitCount!=0)
                {
                    // Nothing is left to bill and nothing has been entered, so the unit figure
                    // stays at zero.
                    if (BillableInDollar == 0 && _billinunits == 0)
                    {
                        _billinunits = 0;
                    }
                    else
                    {
                        // Once the dollar bill differs from the billable amount, units are derived
                        // from dollars. Example: 90.00 at a rate of 40.00 gives 2.25. Otherwise
                        // the full billable units are used.
                        _billinunits = (BillableInDollar != BillInDollar)
                                      ? RoundingUtility.Round(BusinessObject.BillInDollar/BusinessObject.Rate, 2)
                                      : BillableInUnits;
                    }
                    return _billinunits;
                }
                return _billinunits;
            }
            set
            {
                _billinunits = value;
                // Setting units discards any temporary bill value held by the caller.
                _temporarybill = 0;
                if (BusinessObject.UnitCount != 0)
                {
                    // Billing exactly the billable units reuses BillableInDollar rather than units
                    // × rate, so adjustments and amounts already billed carry over to the dollar
                    // figure.
                    BillInDollar = (BillableInUnits != _billinunits)
                                   ? _billinunits*BusinessObject.Rate
                                   : BillableInDollar;
                }
                else
                {
                    // With zero units there is no billable figure to match, so dollars are always
                    // units × rate. A zero rate yields 0.
                    BillInDollar = _billinunits*BusinessObject.Rate;
                    
                }
            }
        }

        /// <summary>
        /// Gets or sets the temporary bill.
        /// </summary>
        public decimal TemporaryBill
        {
            get { return _temporarybill; }
            set { _temporarybill = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [work indollar].
        /// </summary>
        /// <value><c>true</c> if [work indollar]; otherwise, <c>false</c>.</value>
        public bool WorkinDollar
        {
            get
            {
                return _workinDollar;
            }
            set
            {
                _workinDollar = value;
                _workinUnits = !value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [work inunits].
        /// </summary>
        /// <value><c>true</c> if [work inunits]; otherwise, <c>false</c>.</value>
        public bool WorkinUnits
        {
            get
            {
                return _workinUnits;
            }
            set
            {
                _workinUnits = value;
                _workinDollar = !value;
            }
        }

        /// <summary>
        /// Gets the temporary amount dollar.
        /// </summary>
        public decimal TemporaryAmountDollar
        {
            // This uses the stored BillInDollar, not the rounded property, so a sub-cent remainder
            // can show here.
            get { return BillableInDollar - BusinessObject.BillInDollar; }
        }

        /// <summary>
        /// Gets the temporary amount in units.
        /// </summary>
        public decimal TemporaryAmountInUnits
        {
            get { return BillableInUnits - BillInUnits; }
        }

        /// <summary>
        /// Gets the temporary unit.
        /// </summary>
        public decimal TemporaryUnit
        {
            get
            {
                // When the rate is zero, dollars cannot be converted to units. In units mode the
                // entered units are shown; otherwise the full billable units are shown.
                if (BusinessObject.Rate == 0 && WorkinUnits)
                {
                    return BillInUnits;
                }
                if (BusinessObject.Rate == 0)
                {
                    return BillableInUnits;
                }
              return RoundingUtility.Round(BillInUnits, 2);
            }

        }

        /// <summary>
        /// Gets or sets the adjustment in dollar.
        /// </summary>
        public decimal AdjustmentInDollar
        {
            get { return RoundingUtility.Round(BusinessObject.AdjustmentInDollar, 2); }
            set
            {
                BusinessObject.AdjustmentInDollar = value;
            }
        }

        /// <summary>
        /// Gets or sets the adjustment in units.
        /// </summary>
        public decimal AdjustmentInUnits
        {
            get
            {
                if (BusinessObject.Rate != 0)
                {
                    // The unit adjustment is always recomputed from dollars when a rate exists. A
                    // value set directly only survives while the rate is zero.
                    _adjustmentInUnits = BusinessObject.AdjustmentInDollar / BusinessObject.Rate;
                }
                return RoundingUtility.Round(_adjustmentInUnits, 2);
            }
            set
            {
                _adjustmentInUnits = value;
                // This stores only the dollar adjustment. With a nonzero rate, the getter later
                // derives units back from it.
                AdjustmentInDollar = value * BusinessObject.Rate;
            }
        }

        /// <summary>
        /// Gets the lefto bill in dollar.
        /// </summary>
        public decimal LefttoBillInDollar
        {
            get{return RoundingUtility.Round(TemporaryAmountDollar + BusinessObject.AdjustmentInDollar, 2);}
        }

        /// <summary>
        /// Gets the left to bill in units.
        /// </summary>
        public decimal LefttoBillInUnits
        {
            // This uses the unrounded cached adjustment, so it may differ from AdjustmentInUnits
            // in the third decimal place.
            get { return TemporaryAmountInUnits + _adjustmentInUnits; }
        }

        /// <summary>
        /// Gets the tax transaction.
        /// </summary>
        public ITaxTransaction TaxTransaction { get; set; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets the tax amount.
        /// </summary>
        public decimal? TaxAmount
        {
            get
            {
                // Tax is computed only in dollar mode with a nonzero bill. In every other case the
                // result is 0, never null.
                if (WorkinDollar && BillInDollar != 0)
                {
                    // The transaction is built once and then cached, so later changes to
                    // BillInDollar or Tax do not recompute it until TaxTransaction is set to null.
                    TaxTransaction = TaxTransaction ?? CreateTaxTransaction();

                    if (TaxTransaction != null)
                    {
                        return RoundingUtility.Round(TaxTransaction.EffectiveTaxAmount.Value, 2);
                    }
                }
                   decimal taxamount;
                    taxamount = 0;
                    return taxamount;
             
            }
        }

        /// <summary>
        /// Gets or sets the tax.
        /// </summary>
        public int Tax
        {
            get { return BusinessObject.Tax; }
            set
            {
                BusinessObject.Tax = value;
                // This clears the cached tax code so the next TaxCode read looks up the new id.
                // TaxTransaction is not cleared here.
                _taxCode = null;
            }
        }

        private ITaxServiceLocal TaxService
        {
            get { return Context.CreateService<ITaxServiceLocal>(); }
        }

        private ITaxCodeService TaxCodeService
        {
            get { return Context.CreateService<ITaxCodeService>(); }
        }

        private ITaxTransaction CreateTaxTransaction()
        {
            // The date is the client's current date, not the slip date.
            var taxTransaction = TaxService.CreateTaxTransaction(TaxCode, DateUtility.NowForClient(), BillInDollar, true, true, null);

            foreach (ITaxTransactionComponent comp in taxTransaction.Component)
            {
                var tc = GetTaxCodeById(comp.TaxCodeId);

                // Consolidated-purchase component amounts are rounded or truncated according to
                // the code type of that component. Other component types keep the service's value.
                if (tc.CodeType == TaxCodeType.ConsolidatedPurchaseRounded)
                {
                    comp.Amount.Value = RoundingUtility.Round(comp.Amount.Value);
                }
                else if (tc.CodeType == TaxCodeType.ConsolidatedPurchaseTruncated)
                {
                    comp.Amount.Value = RoundingUtility.Truncate(comp.Amount.Value);
                }
            }

            return taxTransaction;
        }

        private ITaxCode GetTaxCodeById(int taxCodeId)
        {
            ITaxCode tc;

            // The context's reference cache is tried first. The service is called only when the
            // cache misses.
            if (!Context.TryGetReferenceObject(taxCodeId, out tc))
            {
                tc = TaxCodeService.GetItemById(taxCodeId);
            }
            return tc;
        }

        /// <summary>
        /// Gets the tax code.
        /// </summary>
        public ITaxCode TaxCode
        {
            get
            {
                if (_taxCode == null)
                {
                    _taxCode = GetTaxCodeById(Tax);
                }
                return _taxCode;
            }
        }

        /// <summary>
        /// Gets the calculated adjustment count.
        /// </summary>
        public decimal CalculatedAdjustmentCount
        {
            get
            {
                // A zero rate yields 0 instead of dividing by zero.
                return Rate == 0? 0 : RoundingUtility.Round(BusinessObject.AdjustmentInDollar / Rate, 2);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [check job].
        /// </summary>
        /// <value><c>true</c> if [check job]; otherwise, <c>false</c>.</value>
        public bool CheckJob { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [check consolidate].
        /// </summary>
        /// <value><c>true</c> if [check consolidate]; otherwise, <c>false</c>.</value>
        public bool CheckConsolidate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [check slip note].
        /// </summary>
        /// <value><c>true</c> if [check slip note]; otherwise, <c>false</c>.</value>
        public bool CheckSlipNote { get; set; }

        /// <summary>
        /// Gets the billable in dollar with tax.
        /// </summary>
        public decimal BillableInDollarWithTax
        {
            // A null tax amount counts as 0.
            get { return BillInDollar + TaxAmount.GetValueOrDefault(); }
        }

        /// <summary>
        /// Gets or sets the type of the activity unit.
        /// </summary>
        public ActivityUnit ActivityUnitType
        {
            get { return BusinessObject.ActivityUnitType; }
            set { BusinessObject.ActivityUnitType = value; }
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public bool Checked { get;  set; }
        public bool ReadOnly { get;  set; }
    }
}
