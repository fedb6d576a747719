/*
 * Wraps an activity business object for the UI, with setters that keep unit type, chargeability,
 * rate source and rate consistent with each other. The tax code and income account are built from
 * their stored ids on first read and cached. Per-year task registers are loaded either from a
 * container by SetupTimeBillingTaskRegisterList or on demand from the register service.
 * TimeBillingTaskRegisters then picks the entry for HistoryYear, fetching and appending one when
 * the list has none. ApplyMonth numbers each register's months so they start after the last fiscal
 * month.
 */
#region

using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    public class UIActivity : UIEntity<IActivity>
    {
        /// <summary>
        /// Cache for SoldTaxCode; filled from SoldTaxCodeId on first read and replaced by the
        /// setter.
        /// </summary>
        private UITaxCode _taxCode;
        private UIAccount _incomeAccount;
        
        private UITimeBillingTaskRegistersList _uiTimeBillingTaskRegistersList;
        /// <summary>
        /// Currently selected register for HistoryYear; kept across calls until HistoryYear is
        /// assigned, which clears it.
        /// </summary>
        private UITimeBillingTaskRegisters _timeBillingTaskRegisters;
        /// <summary>
        /// Starts at the client's current calendar year, not the fiscal year.
        /// </summary>
        private int _historyYear = DateUtility.NowForClient().Year;

        public UIActivity(IActivity activity) : base(activity)
        {
        }

        /// <summary>
        /// The setter calls Trim on the value, so a null assignment is not accepted.
        /// </summary>
        [BusinessEntityPropertyMapping("Identifier")]
        public string ActivityId { get { return BusinessObject.Identifier; } set { BusinessObject.Identifier = value.Trim(); } }

        [BusinessEntityPropertyMapping("Name")]
        public string ActivityName { get { return BusinessObject.Name; } set { BusinessObject.Name = value; } }
        [BusinessEntityPropertyMapping("ActivityUnitType")]
        public ActivityUnit UnitType { get { return BusinessObject.ActivityUnitType; } set { BusinessObject.ActivityUnitType = value; } }

        /// <summary>
        /// Setting false only switches to NoUnit and leaves UnitDescription as it was; setting true
        /// also fills UnitDescription with the localized hour text.
        /// </summary>
        public bool IsHourly
        {
            get { return UnitType == ActivityUnit.Hour; }
            set
            {
                if (!value)
                    UnitType = ActivityUnit.NoUnit;
                else
                {
                    UnitType = ActivityUnit.Hour;
                    UnitDescription = null;
                    UnitDescription = Languages.Enum_ActivityDetail_UnitDescription_Hour;
                }
            }
        }

        /// <summary>
        /// Both this and UnitType map to ActivityUnitType, since this is just the inverse of
        /// IsHourly.
        /// </summary>
        [BusinessEntityPropertyMapping("ActivityUnitType")]
        public bool IsNonHourly { get { return !IsHourly; } set { IsHourly = !value; } }
       

        public bool IsChargeable
        {
            get { return BusinessObject.Chargeable; }
            set
            {
                // For non-hourly activities the rate source is forced to ActivityRate whether the
                // activity becomes chargeable or not. IsActivityBillingRate is then already true,
                // so that second assignment changes nothing.
                if (IsNonHourly)
                {
                    ActivityRateType = ActivityRateSource.ActivityRate;
                    IsActivityBillingRate = true;
                }
               
                // Chargeable is stored last, so Rate setters called afterwards see the new value.
                BusinessObject.Chargeable = value;
            }
        }

        [BusinessEntityPropertyMapping("Chargeable")]
        public bool IsNonChargeable
        {
            get { return !IsChargeable; }
            set
            {
                IsChargeable = !value;

                // Chargeable is already false here, so the Rate setter takes its else branch and
                // stores 0.
                if (value)
                    Rate = new decimal();
            }
        }
       

        /// <summary>
        /// A value is kept only for chargeable activities that are non-hourly, or hourly with an
        /// ActivityRate source. Everything else stores 0. Example: a chargeable hourly activity
        /// using CustomerRate that is given 50 stores 0. The first two branches pass null through
        /// unchanged.
        /// </summary>
        public decimal? Rate { 
            get => BusinessObject.Rate;
            set 
            {
                if (IsChargeable && IsNonHourly)
                    BusinessObject.Rate = value;
                
                else if(IsChargeable && IsHourly && IsActivityBillingRate)
                    BusinessObject.Rate = value;
                
                else
                {
                    BusinessObject.Rate = default(decimal);
                }
            } 
        }
        public string Description { get { return BusinessObject.Description; } set { BusinessObject.Description = value.Trim(); } }
        public bool UseDescription
        {
            get
            {
                return BusinessObject.UseDescriptionOnSales;
            }
            set
            {
                BusinessObject.UseDescriptionOnSales = value;
            }
        }
        
        /// <summary>
        /// Inverse of IsVisible, so a visible activity reads as not inactive.
        /// </summary>
        [BusinessEntityPropertyMapping("IsVisible")]
        public bool IsInactive { get { return !BusinessObject.IsVisible; } set { BusinessObject.IsVisible = !value; } }

        [BusinessEntityPropertyMapping("SoldTaxCodeId")]
        public UITaxCode SoldTaxCode
        {
            // Once cached, later changes to SoldTaxCodeId made directly on the business object are
            // not reflected here.
            get { return _taxCode ?? (_taxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.SoldTaxCodeId)); }
            set
            {
                _taxCode = value;
                // Keeps the cache and the stored id in step; null clears the id.
                BusinessObject.SoldTaxCodeId = value != null ? value.Id : (int?) null;
            }
        }
        [BusinessEntityPropertyMapping("IncomeAccountId")]
        public UIAccount IncomeAccount
        {
            get { return _incomeAccount ?? (_incomeAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.IncomeAccountId)); }
            set
            {
                _incomeAccount = value;
                // Same pattern as SoldTaxCode: cache and IncomeAccountId are updated together, and
                // null clears the id.
                BusinessObject.IncomeAccountId = value != null ? value.Id : (int?) null;
            }
        }

        public string UnitDescription
        {
            get { return BusinessObject.UnitDescription; }
            set { BusinessObject.UnitDescription = value; }
        }

        [BusinessEntityPropertyMapping("ActivityRateType")]
        public ActivityRateSource? ActivityRateType
        {
            get { return BusinessObject.ActivityRateType; }
            set
            {
                // Null is stored as the enum's default value, because the business object field is
                // not nullable.
                if(value.HasValue)
                    BusinessObject.ActivityRateType = value.Value;
                
                else
                    BusinessObject.ActivityRateType = default(ActivityRateSource);
            }
        }
       
        public bool IsCustomerBillingRate
        {
            get{ return ActivityRateType == ActivityRateSource.CustomerRate; }
            set
            {
                // The assigned value is never read: any assignment selects CustomerRate if it
                // isn't already selected, and zeroes Rate. Assigning false does not switch away.
                if (!IsCustomerBillingRate)
                {
                    ActivityRateType = ActivityRateSource.CustomerRate;
                    Rate = new decimal();
                }
            }
        }

        public bool IsEmployeeBillingRate
        {
            get { return ActivityRateType == ActivityRateSource.Employee; }
            set
            {
                // Same pattern as IsCustomerBillingRate, but selects Employee; Rate is zeroed on
                // the switch.
                if (!IsEmployeeBillingRate)
                {
                    ActivityRateType = ActivityRateSource.Employee;
                    Rate = new decimal();
                }
            }
        }
        
        public bool IsActivityBillingRate
        {
            get
            {
                return ActivityRateType == ActivityRateSource.ActivityRate;
            }
            set
            {
                // Unlike the other two rate-source setters, this leaves Rate unchanged. The
                // assigned value is ignored here as well.
                if (!IsActivityBillingRate)
                {
                    ActivityRateType = ActivityRateSource.ActivityRate;
                }
            }
        }

         /// <summary>
         /// Sets the year and its register together. Assigning HistoryYear instead discards the
         /// selected register.
         /// </summary>
         public void SetHistoryYear(int year, UITimeBillingTaskRegisters timeBillingTaskRegisters)
        {
            _historyYear = year;
            _timeBillingTaskRegisters = timeBillingTaskRegisters;
        }

        public int HistoryYear
        {
            get
            {
                return _historyYear;
            }
            set { _historyYear = value;
                // Clearing forces the TimeBillingTaskRegisters getter to search again for the new
                // year, or fetch a register for it.
                _timeBillingTaskRegisters = null;
            }
        }

      
        /// <summary>
        /// Replaces the register list with wrappers of the container's registers and selects the
        /// one whose Year equals HistoryYear; with duplicates the last match wins. The selected
        /// register is not reset first, so an earlier selection survives when nothing matches.
        /// </summary>
        public void SetupTimeBillingTaskRegisterList(IActivityDetailContainer container)
        {
            _uiTimeBillingTaskRegistersList = new UITimeBillingTaskRegistersList();

            foreach (ITimeBillingTaskRegisters timeBillingTaskRegister in container.TimeBillingTaskRegistersList)
            {
                UITimeBillingTaskRegisters uiTimeBillingTaskRegister = BuildUIObject<ITimeBillingTaskRegisters, UITimeBillingTaskRegisters>(timeBillingTaskRegister);
                _uiTimeBillingTaskRegistersList.Add(uiTimeBillingTaskRegister);
                if (timeBillingTaskRegister.Year == HistoryYear)
                {
                    _timeBillingTaskRegisters = uiTimeBillingTaskRegister;
                }

            }

            // Only when nothing is selected is the container's current-year register wrapped,
            // month-numbered and appended. Loop entries are added without ApplyMonth.
            if (_timeBillingTaskRegisters == null && container.CurrentYearTimeBillingTaskRegisters != null)
            {
                _timeBillingTaskRegisters = ConstructTimeBillingTaskRegisters(container.CurrentYearTimeBillingTaskRegisters);
                _uiTimeBillingTaskRegistersList.Add(_timeBillingTaskRegisters);
            }

        }

	    [BusinessEntityPropertyMapping("TimeBillingTaskRegisters")]
        public UITimeBillingTaskRegistersList TimeBillingTaskRegistersList
        {
            get
            {
                if (_uiTimeBillingTaskRegistersList == null)
                {
                    _uiTimeBillingTaskRegistersList = new UITimeBillingTaskRegistersList();
                    // An unsaved activity (Id 0) keeps an empty list. Otherwise years from current
                    // fiscal year minus 5 to plus 1 are requested; for fiscal year N that is N-5
                    // and N+1.
                    if (Id != 0)
                    {
                        int startYear = Context.AccountingProperties.CurrentFiscalYear - 5;
                        int endYear = Context.AccountingProperties.CurrentFiscalYear + 1;

                        foreach (ITimeBillingTaskRegisters timeBillingTaskRegister in TimeBillingTaskRegistersService.GetRegistersByTimeBillingTaskandYear(Id, startYear, endYear))
                        {
                            UITimeBillingTaskRegisters uiTimeBillingTaskRegister = BuildUIObject<ITimeBillingTaskRegisters, UITimeBillingTaskRegisters>(timeBillingTaskRegister);
                            _uiTimeBillingTaskRegistersList.Add(uiTimeBillingTaskRegister);
                        }
                    }
                }
                return _uiTimeBillingTaskRegistersList;
            }
            set
            {
                _uiTimeBillingTaskRegistersList = value;
            }
        }

        [BusinessEntityPropertyMapping("TimeBillingTaskRegisters")]
        public UITimeBillingTaskRegisters TimeBillingTaskRegisters
        {
            get
            {
                // The first entry whose Year matches HistoryYear wins and becomes the cached
                // selection.
                foreach (UITimeBillingTaskRegisters uiTimeBillingTaskRegister in TimeBillingTaskRegistersList)
                {
                    if (uiTimeBillingTaskRegister.Year == HistoryYear)
                    {
                        _timeBillingTaskRegisters = uiTimeBillingTaskRegister;
                        return _timeBillingTaskRegisters;
                    }
                }
                // If the list has no match, an existing selection (for example one passed to
                // SetHistoryYear) is returned as is. Otherwise a register is fetched by year and
                // Id, month-numbered, and appended so later reads find it in the list.
                if (_timeBillingTaskRegisters == null)
                {
                   _timeBillingTaskRegisters = GetNewTimeBillingTaskRegisters(HistoryYear);
                   TimeBillingTaskRegistersList.Add(_timeBillingTaskRegisters);
                }
                return _timeBillingTaskRegisters;
            }
            set
            {
                _timeBillingTaskRegisters = value;
            }
        }

        private ITimeBillingTaskRegistersService TimeBillingTaskRegistersService
        {
           // A new service instance is created on every access.
           get{ return Context.CreateService<IIntTimeBillingTaskRegistersService>(false); }
        }

        public UITimeBillingTaskRegisters ConstructTimeBillingTaskRegisters(ITimeBillingTaskRegisters timeBillingTaskRegisters)
        {
            UITimeBillingTaskRegisters uiTimeBillingTaskRegister = BuildUIObject<ITimeBillingTaskRegisters, UITimeBillingTaskRegisters>(timeBillingTaskRegisters);
            return ApplyMonth(uiTimeBillingTaskRegister);
        }

        public UITimeBillingTaskRegisters GetNewTimeBillingTaskRegisters(int year)
        {
            // Registers are keyed by year plus this activity's Id.
            var key = new TimeBillingTaskRegistersKey(year, Id);
            var timeBillingTaskRegisters = TimeBillingTaskRegistersService.GetItemByKey(key);
            return ConstructTimeBillingTaskRegisters(timeBillingTaskRegisters);

        }

        /// <summary>
        /// Numbers registers in list order starting at LastFiscalMonth + 1, subtracting 12 from
        /// values of 13 or more. Example: LastFiscalMonth 6 and twelve registers gives months 7
        /// through 12, then 1 through 6. The same object is changed in place and returned.
        /// </summary>
        public UITimeBillingTaskRegisters ApplyMonth(UITimeBillingTaskRegisters uiTimeBillingTaskRegister)
        {
            int monthCount =0;
            int currentMonth = Context.AccountingProperties.LastFiscalMonth + 1;

            foreach (UITimeBillingTaskRegister register in uiTimeBillingTaskRegister.RegisterList)
            {
                // monthCount is 0 only before the first register, so the start month is loaded
                // once.
                if (monthCount.Equals(0))
                {
                     monthCount = currentMonth;
                } 

                if (monthCount >= 13)
                {
                    register.Month = monthCount - 12;
                }

                else
                {
                    register.Month = monthCount;
                }
                monthCount=monthCount +1;
            }

            return uiTimeBillingTaskRegister; 
         }

        public override bool ShouldValidateOnThread
        {
            get { return false; }
            // The assigned value is discarded; the getter always returns false.
            set { }
        }
    }
}
