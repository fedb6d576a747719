/*
 * Wraps an activity slip business object for UI binding, exposing its fields as properties that
 * write through to BusinessObject, with many setters also marking the entity dirty. The related
 * provider card, customer card, activity, job and payroll category objects are built on first read
 * and cached in fields. The card, customer and activity setters fetch a fresh default rate from
 * IActivityService when the id actually changes. When the user preference is on, unit counts are
 * converted between stored hours and billing units, and the billing totals are derived from units,
 * rate, adjustment and already-billed values. The IActivitySlip constructor snapshots rate, units
 * and job id so that setters can flag edits, and the validation override turns those flags into
 * warnings on slips that have both a paid-to-employee amount and an hourly payroll category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Resources;
using System.Linq.Expressions;
using VALNEVIK.Huxley.Utilities.Reflection;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    /// <summary>
    /// This class represents an activity slip
    /// </summary>
    public class UIActivitySlip : UIEntity<IActivitySlip>
    {		// Dependant instances, of other Business Objects
        /// <summary>
        /// Cached provider card lookup, built from ProviderCardId on the first read of Card.
        /// </summary>
        private UICardLookup _card;
        private UICardLookup _customerCard;
        /// <summary>
        /// Activity business object supplied through InjectActivityBusinessObject; when present,
        /// the Activity getter wraps it instead of loading the activity by id.
        /// </summary>
        private IActivity _selectedActivity;
        private UIActivity _activity;

        private UIJobLookup _parentJob;

        /// <summary>
        /// Holds the last AdjustmentAmount passed to the setter, unrounded; the getter falls back
        /// to it only while the stored amount is zero.
        /// </summary>
        private decimal _adjustmentAmount;
        private decimal _alreadyBilledAmount;
        private Payroll.PayrollCategories.UIHourlyWagesPayrollCategory _payrollCategory;

        /// <summary>
        /// Edit flags compared against the constructor snapshot; inside this class only
        /// ExtendUIValidationResults reads them.
        /// </summary>
        private bool _isRateValueChanged;
        private bool _isUnitValueChanged;
        private bool _isJobIdValueChanged;

        /// <summary>
        /// Snapshot values taken by the IActivitySlip constructor; with the parameterless
        /// constructor they stay 0, 0 and null.
        /// </summary>
        private decimal oldRate;
        private decimal oldUnitCount;
        private int? _oldJobId;

        /// <summary>
        /// Creates a new UIActivitySlip
        /// </summary>
        public UIActivitySlip()
        {
        }

        /// <summary>
        /// Creates a new UIActivitySlip based on the existing IActivitySlip
        /// </summary>
        public UIActivitySlip(IActivitySlip activityslip) : base(activityslip)
        {
            // Taken before any edit so the Rate, UnitCount and JobId setters can tell whether the
            // user changed the original value.
            oldRate      = BusinessObject.Rate;
            oldUnitCount = BusinessObject.UnitCount;
            _oldJobId     = BusinessObject.JobId;
        }

        /// <summary>
        /// Returns or sets the Card mapped to this UIEntity.
        /// </summary>
        [BusinessEntityPropertyMapping("ProviderCardId")]
        public UICardLookup Card
        {
            get
            {
                // Only ids above zero produce a lookup; for id 0 the cache stays null, so every
                // read re-checks the id and returns null.
                return _card ?? (_card = BusinessObject.ProviderCardId > 0
                                             ? BuildLookup<UICardLookup, ICardLookup>(BusinessObject.ProviderCardId)
                                             : null);
            }
            set
            {
                // The cache is replaced even with null; the else branch then sets the id to 0, so
                // the next read also returns null.
                _card = value;

                if (value != null)
                {
                    // The rate is reset only when the id differs, so reassigning the same card
                    // keeps a manually edited rate.
                    if (value.Id != BusinessObject.ProviderCardId)
                    {
                        BusinessObject.ProviderCardId = value.Id;

                        // Reading Activity may load the activity by id. The default rate depends
                        // on activity, provider and customer, so it is fetched again here;
                        // BusinessObject.Rate is written directly, so the rate edit flag is not
                        // touched.
                        if (Activity != null)
                        {
                            IActivityService svc = Context.CreateService<IActivityService>();
                            BusinessObject.Rate = svc.GetDefaultRate(BusinessObject.ActivityId, BusinessObject.ProviderCardId, BusinessObject.CustomerId);
                        }
                    }
                }
                else
                {
                    BusinessObject.ProviderCardId = 0;
                }
            }
        }

        /// <summary>
        /// Returns or sets the customer card mapped to this UIEntity.
        /// </summary>
        [BusinessEntityPropertyMapping("CustomerId")]
        public UICardLookup CustomerCard
        {
            get
            {
                // Unlike Card there is no id guard, so a lookup is built for whatever CustomerId
                // holds, including null.
                return _customerCard ?? (_customerCard = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.CustomerId));
            }
            set
            {
                _customerCard = value;
                // Unlike the Card setter, this setter marks the entity dirty even when the same
                // customer is assigned again.
                IsDirty = true;

                if (value != null)
                {
                    if (value.Id != BusinessObject.CustomerId)
                    {
                        BusinessObject.CustomerId = value.Id;

                        // Only hourly chargeable activities take the service default rate; a
                        // non-hourly activity keeps the fixed rate copied in the Activity setter.
                        if (Activity != null && Activity.UnitType == ActivityUnit.Hours && Activity.IsChargeable)
                        {
                            IActivityService svc = Context.CreateService<IActivityService>();
                            BusinessObject.Rate = svc.GetDefaultRate(BusinessObject.ActivityId, BusinessObject.ProviderCardId, BusinessObject.CustomerId);
                        }
                    }
                }
                else
                {
                    BusinessObject.CustomerId = null;
                }
            }
        }

        /// <summary>
        /// Takes effect only if it is called before Activity is first read, because the getter
        /// caches _activity.
        /// </summary>
        public void InjectActivityBusinessObject(IActivity activity)
        {
            this._selectedActivity = activity;
        }

        /// <summary>
        /// Returns or sets the Activity mapped to this UIEntity.
        /// </summary>
        [BusinessEntityPropertyMapping("ActivityId")]
        public UIActivity Activity
        {
            get
            {
                // An ActivityId of 0 means no activity, so the getter returns null and everything
                // gated on Activity yields zero.
                if (_activity == null && BusinessObject.ActivityId != 0)
                {
                    _activity = this._selectedActivity != null
                                    ? BuildUIObject<IActivity, UIActivity>(_selectedActivity)
                                    : BuildUIObject<IIntActivityService, IActivity, UIActivity>(
                                        BusinessObject.ActivityId);
                }
                return _activity;
            }
            set
            {
                if (value != null)
                {
                    // Assigning the activity that is already set does nothing, so the rate, counts
                    // and times already entered are kept.
                    if (BusinessObject.ActivityId != value.Id)
                    {
                        _activity = value;
                        BusinessObject.ActivityId = value.Id;

                        if (_activity.IsChargeable)
                        {
                            // A non-chargeable activity skips this branch. A chargeable non-hourly
                            // activity copies its own rate when it has one; otherwise the current
                            // rate is left unchanged.
                            if (_activity.IsNonHourly)
                            {
                                if (Activity.Rate.HasValue)
                                    BusinessObject.Rate = Activity.Rate.Value;
                            }
                            else
                            {
                                // A chargeable hourly activity takes the service default rate for
                                // the current activity, provider and customer.
                                IActivityService svc = Context.CreateService<IActivityService>();

                                BusinessObject.Rate = svc.GetDefaultRate(BusinessObject.ActivityId, BusinessObject.ProviderCardId, BusinessObject.CustomerId);
                            }
                        }
                        else
                        {
                            // These go through the property setters, so AdjustmentAmount and
                            // AlreadyBilledAmount become 0, Rate sets its edit flag and marks the
                            // entity dirty, and JobId updates the job flag.
                            AdjustmentCount = 0;
                            AlreadyBilledCount = 0;
                            Rate = 0;

                            JobId = null;
                        }

                        // Non-hourly activities have no start and stop times, so these are
                        // cleared; ElapsedTime keeps its last value.
                        if (_activity.IsNonHourly)
                        {
                            ClearTimerControls();
                        }
                    }
                }
                else
                {
                    BusinessObject.ActivityId = 0;
                    _activity = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ParentJob ID.
        /// </summary>
        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup JobId
        {
            // The lookup is built even when JobId is null and is then cached.
            get { return _parentJob ?? (_parentJob = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId)); }
            set
            {
                _parentJob = value;
                IsDirty = true;
                // Compares against the snapshot id: old 5 and new 5 gives false, null and null
                // gives false, and old 5 with new null gives true.
                if (_oldJobId != null && value != null && _oldJobId.Value == value.Id)
                    _isJobIdValueChanged = false;
                else if (_oldJobId == null && value == null)
                    _isJobIdValueChanged = false;
                else
                    _isJobIdValueChanged = true;

                if (value != null)
                    BusinessObject.JobId = value.Id;
                else
                    BusinessObject.JobId = null;
            }
        }

        /// <summary>
        /// In billing units when the preference is on, otherwise stored hours. For example, 1.5
        /// stored hours with 15 minutes per unit reads as 1.5*60/15 = 6.
        /// </summary>
        public decimal UnitCount
        {
            get 
            {
                if(Activity != null)
                {
                    if((Context != null) && (Context.UserPreferences.UseBillingUnitForActivitySlips))
                    {
                        // PerferenceUseTimeBillAction is non-zero only while this same preference
                        // is on, and the preference is checked here before dividing.
                        return RoundingUtility.Round((BusinessObject.UnitCount * 60) / Convert.ToDecimal(PerferenceUseTimeBillAction), 2);
                    }
                    else
                    {
                        return BusinessObject.UnitCount;
                    }
                }
                else
                {
                    // With no activity the getter reports 0 even if the business object holds
                    // units.
                    return 0;
                }
                 
            }
            set 
            {
                IsDirty = true;
                // The incoming value is compared as given with the snapshot of stored units;
                // setting the snapshot value back clears the flag.
                _isUnitValueChanged = oldUnitCount != value;
                if(Activity == null)
                {
                   BusinessObject.UnitCount = 0; 
                }
                else
                {
                    // Conversion back to hours applies only to hourly activities: 6 units at 15
                    // minutes gives 6*15/60 = 1.5. Other activities store the value rounded to two
                    // places.
                    if (Activity.IsHourly && ((Context != null) && (Context.UserPreferences.UseBillingUnitForActivitySlips)))
                    {
                        BusinessObject.UnitCount  = RoundingUtility.Round((value * Convert.ToDecimal(PerferenceUseTimeBillAction)) / 60, 2);
                    }
                    else
                    {
                        BusinessObject.UnitCount = RoundingUtility.Round(value, 2);
                    }
                }
            }
        }


        public decimal Units
        {
            // Stored units with no preference conversion, rounding or edit flag.
            get { return BusinessObject.UnitCount; }
            set
            {
                IsDirty = true;
                BusinessObject.UnitCount = value;
            }
        }

        public decimal Rate
        {
            get { return BusinessObject.Rate; }
            set
            {
                IsDirty = true;
                // The flag tracks the snapshot, so it becomes false again when the original rate
                // is restored.
                _isRateValueChanged = oldRate != value;
                BusinessObject.Rate = value;
            }
        }

        public string Notes
        {
            get { return BusinessObject.Notes; }
            set
            {
                IsDirty = true;
                // Non-empty notes are trimmed; null or empty values are stored unchanged.
                BusinessObject.Notes = !string.IsNullOrEmpty(value) ? value.Trim() : value;
            }
        }

        public string StartStopDescription
        {
            get { return BusinessObject.StartStopDescription; }
            set
            {
                IsDirty = true;
                BusinessObject.StartStopDescription = value;
            }
        }

        [BusinessEntityPropertyMapping("Date")]
        public DateTime ActivitySlipDate
        {
            get { return BusinessObject.Date; }
            set
            {
                IsDirty = true;
                // Always set the Datekind as Unspecified as the value we give to the date control will have the correct local ticks.
                BusinessObject.Date = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
            }
        }

        /// <summary>
        /// Gets the value in the Bill additional column for the current unit value
        /// Setting this will cascade a recalculation of <see cref="AdjustmentAmount" />
        /// </summary>
        public decimal AdjustmentCount
        {
            // The stored count is rounded on read as well as on write.
            get { return RoundingUtility.Round(BusinessObject.AdjustmentCount, 2); }
            set
            {
                BusinessObject.AdjustmentCount = RoundingUtility.Round(value, 2);
                // Uses the Rate in effect at the time of the set; changing Rate later does not
                // recompute the amount. For example, count 2 at rate 50 gives amount 100.
                AdjustmentAmount = AdjustmentCount * Rate;
            }
        }

        /// <summary>
        /// Gets the value in the Bill additional control for the current amount value
        /// </summary>
        public decimal AdjustmentAmount
        {
            get
            {
                // Rounding can hide small values: setting 0.004 stores 0.00, and the getter then
                // returns the cached 0.004; any non-zero stored amount overwrites the cache.
                if (BusinessObject.AdjustmentAmount != 0)
                {
                    _adjustmentAmount = BusinessObject.AdjustmentAmount;
                }

                return _adjustmentAmount;
            }
            set
            {
                _adjustmentAmount = value;
                BusinessObject.AdjustmentAmount = RoundingUtility.Round(_adjustmentAmount, 2);
            }
        }

        /// <summary>
        /// Gets the value in the Bill already control for the current unit value
        /// Setting this will cascade a recalculation of <see cref="AlreadyBilledAmount" />
        /// </summary>
        public decimal AlreadyBilledCount
        {
            get { return BusinessObject.AlreadyBilledCount; }
            set
            {
                BusinessObject.AlreadyBilledCount = RoundingUtility.Round(value, 2);
                // As with AdjustmentCount, the amount is computed once from the current Rate, for
                // example 3 * 40 = 120.
                AlreadyBilledAmount = AlreadyBilledCount * Rate;
            }
        }

        /// <summary>
        /// Gets the value in the Bill already control for the current amount value
        /// </summary>
        public decimal AlreadyBilledAmount
        {
            get
            {
                // Same fallback as AdjustmentAmount: the unrounded cached value shows only while
                // the stored amount is zero.
                if (BusinessObject.AlreadyBilledAmount != 0)
                {
                    _alreadyBilledAmount = BusinessObject.AlreadyBilledAmount;
                }

                return _alreadyBilledAmount;
            }
            set
            {
                _alreadyBilledAmount = value;
                BusinessObject.AlreadyBilledAmount = RoundingUtility.Round(value, 2);
            }
        }

        /// <summary>
        /// Gets or sets the AutoIncrement EventId String
        /// </summary>
        [BusinessEntityPropertyMapping("Identifier")]
        public string EventId
        {
            get
            {
                // A null or empty id shows the localized auto-increment text; the setter maps that
                // text (case-insensitive, current culture) or an empty value back to null.
                if (!string.IsNullOrEmpty(BusinessObject.EventId))
                    return BusinessObject.EventId;
                else
                    return Languages.Enum_Transactions_AutoIncrement;
            }
            set
            {
                if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement, value, System.StringComparison.CurrentCultureIgnoreCase) == true)
                    BusinessObject.EventId = null;
                else
                    BusinessObject.EventId = value;
            }
        }

        /// <summary>
        /// Gets or sets the start time
        /// </summary>	
        public DateTime? StartTime
        {
            get
            {
                return BusinessObject.StartTime;
            }
            set
            {
                BusinessObject.StartTime = value;
                // Recalculates on every change, but the method returns early until both times are
                // set.
                RecalculateElapsedTime();
            }
        }

        /// <summary>
        /// Gets or sets the end time
        /// </summary>	
        public DateTime? EndTime
        {
            get
            {
                return BusinessObject.EndTime;
            }
            set
            {
                BusinessObject.EndTime = value;
                RecalculateElapsedTime();
            }
        }

        /// <summary>
        /// Gets the elapsed time string for display.
        /// </summary>
        public string ElapsedTimeForDisplay
        {
            get
            {
                if (!BusinessObject.ElapsedTime.HasValue)
                    return null;

                // The "c" format renders seconds as hh:mm:ss, for example 5400 seconds as
                // 01:30:00.
                return TimeSpan.FromSeconds(BusinessObject.ElapsedTime.Value).ToString("c");
            }
        }

        /// <summary>
        /// Gets the elapsed time in seconds
        /// </summary>	
        public int? ElapsedTime
        {
            get
            {
                return BusinessObject.ElapsedTime;
            }
        }

    
        /// <summary>
        /// Recalculates the elapsed time from the start and end times.
        /// </summary>
        public void RecalculateElapsedTime()
        {
            if (!EndTime.HasValue || !StartTime.HasValue)
                return;

            // Only the time-of-day parts are used, so the dates on the two values are ignored.
            var startTimeOfDay = StartTime.Value.TimeOfDay;
            var endTimeOfDay   = EndTime.Value.TimeOfDay;

            TimeSpan ts;
            // Equal times give zero. An end earlier than the start is taken as crossing midnight:
            // 22:00 to 01:30 gives 01:30 + 24h - 22:00 = 3:30, or 12600 seconds.
            if (endTimeOfDay >= startTimeOfDay)
                ts = endTimeOfDay - startTimeOfDay;
            else
                ts = endTimeOfDay.Add(TimeSpan.FromHours(24)) - startTimeOfDay;

            // The cast drops any fractional seconds.
            BusinessObject.ElapsedTime = (int)ts.TotalSeconds;
        }

        /// <summary>
        /// Gets or sets the HourlySalaryPayrollCategoryId.
        /// This ID is tied to an employment for the purpose of a Hourly Contract Employment, and should be ignored for any other kind of employment.
        /// </summary>
        public int? HourlySalaryPayrollCategoryId
        {
            get
            {
                return BusinessObject.HourlySalaryPayrollCategoryId;
            }
            set
            {
                BusinessObject.HourlySalaryPayrollCategoryId = value;
            }
        }

        public void InjectPayrollCategoryBusinessObject(VALNEVIK.Huxley.API.Entities.PayrollAU.IWagesPayrollCategory wagesPayrollCategory)
        {
            // Pre-building the wrapper lets the PayrollCategory getter return it instead of
            // loading the category by id.
            this._payrollCategory = BuildUIObject<VALNEVIK.Huxley.API.Entities.PayrollAU.IWagesPayrollCategory, Payroll.PayrollCategories.UIHourlyWagesPayrollCategory>(wagesPayrollCategory);
        }

        /// <summary>
        /// Gets or sets the UIHourlyWagesPayrollCategory. 
        /// This property can be null.<para/>
        /// This property is for the purpose of a Hourly Contract Employment, and should be ignored for any other kind of employment.
        /// </summary>
        [BusinessEntityPropertyMapping("HourlySalaryPayrollCategoryId")]
        public UIHourlyWagesPayrollCategory PayrollCategory
        {
            // Cached after the first build; while the cache is null it is built from
            // HourlySalaryPayrollCategoryId.
            get { return _payrollCategory ?? (_payrollCategory = BuildUIObject<VALNEVIK.Huxley.API.Services.PayrollAU.IIntWagesPayrollCategoryService, VALNEVIK.Huxley.API.Entities.PayrollAU.IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(BusinessObject.HourlySalaryPayrollCategoryId)); }
            set
            {
                // Writing the id here keeps HourlySalaryPayrollCategoryId, which the validation
                // checks, in step with the category object.
                _payrollCategory = value;

                if (value != null)
                {
                    BusinessObject.HourlySalaryPayrollCategoryId = value.Id;
                }
                else
                {
                    BusinessObject.HourlySalaryPayrollCategoryId = null;
                }
            }
        }

        public string BillingUnitsType
        {
            get
            {
                // Context is not null-checked here, unlike in UnitCount.
                if(Context.UserPreferences.UseBillingUnitForActivitySlips)
                {
                    // Uses the text after the first underscore of the preference enum member name,
                    // so that name must contain an underscore.
                    return Context.UserPreferences.UseTimeBillingAction.ToString().Split('_')[1] +" "+ Languages.ActiitySlip_Perference_BillingUnits;
                }
                else
                {
                    return string.Empty;
                }
                
            }
        }

        public int PerferenceUseTimeBillAction
        {
            get
            {
                if (Context.UserPreferences.UseBillingUnitForActivitySlips)
                {
                    // The same segment must parse as an integer. Given how UnitCount divides by
                    // it, it is the number of minutes in one billing unit.
                    return Convert.ToInt32(Context.UserPreferences.UseTimeBillingAction.ToString().Split('_')[1]);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal PaidToEmployeeAmount
        {
            get { return BusinessObject.PaidToEmployeeAmount; }
            set { BusinessObject.PaidToEmployeeAmount = value; }
        }

        public decimal HourlyUnitCount 
        {
            get
            {
                if (Context.UserPreferences.UseBillingUnitForActivitySlips)
                {
                    // Converts billing units back to hours. With 7-minute units, 1.5 hours reads
                    // as 12.86 units, and 12.86*7/60 rounds back to 1.50.
                    return RoundingUtility.Round((UnitCount * Convert.ToDecimal(PerferenceUseTimeBillAction)) / 60, 2);
                }
                else
                {
                    return UnitCount;
                }
            }
        }
        
        public decimal HourlyUnitCost
        {
            // Cost is rate times hours, rounded to two places, so it does not depend on the
            // billing unit setting.
            get { return RoundingUtility.Round(Rate*HourlyUnitCount,2); }
        }

        public decimal UnitBillableCount
        {
            get
            {
                // Stays 0 when there is no activity or the activity is not chargeable.
                decimal billableUnitCount = 0;

                if (Activity != null && Activity.IsChargeable)
                {
                    if (Context.UserPreferences.UseBillingUnitForActivitySlips)
                    {
                        // Converts the billing units back to hours and then adds AdjustmentCount
                        // without converting it.
                        billableUnitCount = RoundingUtility.Round((UnitCount * Convert.ToDecimal(PerferenceUseTimeBillAction)) / 60, 2) + AdjustmentCount;
                    }
                    else
                    {
                        billableUnitCount = UnitCount + AdjustmentCount;
                    }
                }
                return billableUnitCount;
            }
        }

        public decimal UnitBillableCost
        {
            // Unlike UnitBillableCount, this is not gated on a chargeable activity; it relies on
            // the values already stored.
            get { return HourlyUnitCost + AdjustmentAmount; }
        }

        /// <summary>
        /// Gets the billable units that are left to bill
        /// </summary>
        public decimal UnitLeftBillCount
        {
            get
            {
                if (Activity != null && Activity.IsChargeable)
                {
                    // AlreadyBilledCount is subtracted from the billable hours as stored, without
                    // unit conversion.
                    return UnitBillableCount - AlreadyBilledCount;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the billable amount that is left to bill
        /// </summary>
        public decimal UnitLeftBillCost
        {
            // For example, a billable cost of 150 minus 100 already billed leaves 50.
            get { return RoundingUtility.Round(UnitBillableCost - AlreadyBilledAmount, 2); }
        }

        private void ClearTimerControls()
        {
            //Start and stop times are  not valid
            BusinessObject.StartTime = null;
            // ElapsedTime is not reset here, so it keeps its last computed value.
            BusinessObject.EndTime = null;
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool IncludeHourTimeSheet
        {
            get
            {
                // Reading PayrollCategory may load the category by id, so this is true whenever a
                // category id resolves.
                if (PayrollCategory != null)
                    return true;

                return false;
            }
            set
            {
                // Setting true has no effect; setting false clears the category, which also nulls
                // HourlySalaryPayrollCategoryId.
                if (false == value)
                {
                    PayrollCategory = null;
                }
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // The base results are copied first so the warnings below are appended to them.
            var uiValidationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Warnings are added only when an amount was paid to the employee and an hourly
            // payroll category is set.
            if (PaidToEmployeeAmount != decimal.Zero)
            {
                if (HourlySalaryPayrollCategoryId.HasValue)
                {
                    // Property names are read from expressions so the warnings attach to the bound
                    // property names.
                    string activity = ObjectDescriber.GetName<UIActivitySlip, UIActivity>(e => e.Activity);
                    string rate = ObjectDescriber.GetName<UIActivitySlip, decimal>(e => e.Rate);
                    string unitCount = ObjectDescriber.GetName<UIActivitySlip, decimal>(e => e.UnitCount);
                    string job = ObjectDescriber.GetName<UIActivitySlip, UIJobLookup>(e => e.JobId);

                    // Each of the four fields always gets a warning. The activity gets
                    // FixedValueUsed when non-hourly and Invalid otherwise. Rate, units and job
                    // get ValueChanged when edited since the snapshot and Invalid otherwise.
                    uiValidationResults.Add(Activity.IsNonHourly ? new UIValidationResult(this, activity, Severity.Warning, UIValidationCode.FixedValueUsed) : new UIValidationResult(this, activity, Severity.Warning, UIValidationCode.Invalid));
                    uiValidationResults.Add(_isRateValueChanged ? new UIValidationResult(this, rate, Severity.Warning, UIValidationCode.ValueChanged) : new UIValidationResult(this, rate, Severity.Warning, UIValidationCode.Invalid));
                    uiValidationResults.Add(_isUnitValueChanged ? new UIValidationResult(this, unitCount, Severity.Warning, UIValidationCode.ValueChanged) : new UIValidationResult(this, unitCount, Severity.Warning, UIValidationCode.Invalid));
                    uiValidationResults.Add(_isJobIdValueChanged ? new UIValidationResult(this, job, Severity.Warning, UIValidationCode.ValueChanged) : new UIValidationResult(this, job, Severity.Warning, UIValidationCode.Invalid));
                }
            }
            return uiValidationResults;
        }
    }
}
