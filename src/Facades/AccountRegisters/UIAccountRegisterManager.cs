/*
 * Base for managers that own an account's 26 registers spanning the last and current financial
 * years. The constructor stores the balances, checks the storage order, then has the subclass
 * build the UI registers. The financial-year dates, the conversion date and the last rollover date
 * come from the context's accounting properties and are read once. Helpers locate the register
 * holding the series opening balance and the last register before it that may take adjustments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    public abstract class UIAccountRegisterManager : IAccountRegistersManager
    {
        /// <summary>
        /// The list is kept in storage order, oldest month first, and the helpers rely on list
        /// index matching date order.
        /// </summary>
        protected readonly IList<UIAccountRegister> _uiRegisters;
        protected IUIContext Context;
        private DateTime? _startOfCurrentFinancialYear;
        private DateTime? _convertDate;
        private DateTime? _lastRolloverDate;
        /// <summary>
        /// This flag is needed because a null rollover date is a valid loaded value and cannot
        /// itself mark the cache as filled.
        /// </summary>
        private bool _isLastRolloverDateLoaded;

        public UIAccountRegisterManager(
            IUIContext context,
            IEnumerable<IUIAccountRegisterStorage> registerStorages,
            decimal preConversionSeriesOpeningBalance,
            decimal accountOpeningBalance,
            decimal postConversionUnlistedRegistersTotalValue)
        {
            Context = context;
            PreConversionSeriesOpeningBalance = preConversionSeriesOpeningBalance;
            AccountOpeningBalance = accountOpeningBalance;
            PostConversionUnlistedRegistersTotalValue = postConversionUnlistedRegistersTotalValue;
            // Validation reads the financial-year dates from Context, so Context must be assigned
            // first.
            ValidateStoragesOrder(registerStorages);
            _uiRegisters = new List<UIAccountRegister>();
            // This abstract call runs the subclass override from the base constructor, before the
            // subclass constructor body, so the override can use only state set above.
            ConstructUIAccountRegisters(context, registerStorages);
        }

        public IEnumerable<UIAccountRegister> UIRegisters
        {
            get { return _uiRegisters; }
        }

        /// <summary>
        /// Expects the 12 months of the last financial year and its period 13, then the 12 months
        /// of the current year and its period 13. For a year starting July 2013, index 0 is July
        /// 2012, 11 is June 2013, 12 is period 13 of 2013, 13 is July 2013, 24 is June 2014 and 25
        /// is period 13 of 2014.
        /// </summary>
        private void ValidateStoragesOrder(IEnumerable<IUIAccountRegisterStorage> registerStorages)
        {
            var storages = registerStorages.ToArray();
            Action ThrowValidationException = delegate { throw new ArgumentException("RegisterStorages are not formatted/ordered correctly"); };
            // The count is checked first because the loop reads exactly 26 entries, so the
            // indexing below stays within the array.
            if (storages.Count() != 26)
            {
                ThrowValidationException();
            }
            var currentYear = StartOfLastFinancialYear;
            var counter = -1;
            while (currentYear <= EndOfCurrentFinancialYear)
            {
                counter++;
                var storageMonth = storages[counter];
                if (storageMonth.Month == UIMonthsOfYear.Period13 || ((int)storageMonth.Month != currentYear.Month) || storageMonth.Year != currentYear.Year)
                {
                    ThrowValidationException();
                }
                // The end month of each financial year must be followed by that year's period 13,
                // with the same calendar year as the month.
                if (currentYear.Month == EndOfCurrentFinancialYear.Month)
                {
                    counter++;
                    var storagePeriod13 = storages[counter];
                    if (storagePeriod13.Month != UIMonthsOfYear.Period13 || storagePeriod13.Year != currentYear.Year)
                    {
                        ThrowValidationException();
                    }
                }
                currentYear = currentYear.AddMonths(1);
            }
        }

        /// <summary>
        /// A register is editable only when no rollover has happened, never for period 13, and only
        /// for months before the month preceding conversion. With conversion in August 2013, June
        /// 2013 is editable while July 2013 onward is not.
        /// </summary>
        protected bool IsRegisterEditable(int year, UIMonthsOfYear month)
        {
            if (LastRolloverDate != null || month == UIMonthsOfYear.Period13)
            {
                return false;
            }

            var firstMonthPriorConversion = ConvertDate.AddMonths(-1);
            var registerDate = new DateTime(year, (int)month, 1);

            if (registerDate >= firstMonthPriorConversion)
            {
                return false;
            }

            return true;
        }

        public abstract void OnRegisterValueChange(UIAccountRegister sender, decimal newValue);
        public abstract void SetOpeningBalance(decimal openingBalance);
        protected abstract void ConstructUIAccountRegisters(IUIContext context, IEnumerable<IUIAccountRegisterStorage> registerStorages);

        #region Helper methods/properties that deal with dates and calculations involving dates

        protected decimal PreConversionSeriesOpeningBalance { get; private set; }
        protected decimal AccountOpeningBalance { get; set; }
        protected decimal PostConversionUnlistedRegistersTotalValue { get; private set; }
        protected decimal PostConversionSeriesOpeningBalance { get { return AccountOpeningBalance + PostConversionUnlistedRegistersTotalValue; } }

        /// <summary>
        /// Compares by month only: the result is negative before the conversion month, zero within
        /// it and positive after it.
        /// </summary>
        protected int CompareToConversion(DateTime dateToCompare)
        {
            var dateToCompareToFirst = DateUtility.GetFirstDayOfThisMonth(dateToCompare);
            var firstConvertDate = DateUtility.GetFirstDayOfThisMonth(ConvertDate);
            return dateToCompareToFirst.CompareTo(firstConvertDate);
        }

        protected bool IsBetweenDateRange(DateTime from, DateTime to, DateTime tested)
        {
            return tested >= from && tested <= to;
        }

        /// <summary>
        /// Read from the context once and cached as the first of its month, so later changes to the
        /// accounting properties are not seen.
        /// </summary>
        protected DateTime StartOfCurrentFinancialYear { get { return _startOfCurrentFinancialYear ?? (_startOfCurrentFinancialYear = DateUtility.GetFirstDayOfThisMonth(Context.AccountingProperties.StartOfFinancialYear)).Value; } }
        /// <summary>
        /// The last day of the financial year at end of day, so a July 2013 start gives 30 June
        /// 2014.
        /// </summary>
        protected DateTime EndOfCurrentFinancialYear { get { return DateUtility.GetEndOfDay(StartOfCurrentFinancialYear.AddYears(1).AddDays(-1)); } }

        protected DateTime StartOfLastFinancialYear
        {
            get { return StartOfCurrentFinancialYear.AddYears(-1); }
        }

        protected DateTime EndOfLastFinancialYear
        {
            get { return DateUtility.GetEndOfDay(StartOfLastFinancialYear.AddYears(1).AddDays(-1)); }
        }
        protected DateTime ConvertDate { get { return _convertDate ?? (_convertDate = DateUtility.GetFirstDayOfThisMonth(Context.AccountingProperties.ConvertDate)).Value; } }

        protected DateTime? LastRolloverDate
        {
            get
            {
                if (!_isLastRolloverDateLoaded)
                {
                    _lastRolloverDate = Context.AccountingProperties.LastRolloverDate;
                    _isLastRolloverDateLoaded = true;
                }
                return _lastRolloverDate;
            }
        }
        #endregion

        #region Helper methods/properties that deal with registers

        public UIAccountRegister GetSeriesOpeningBalanceHolder()
        {
            /* The series opening balance holder is the register that holds the series opening balance.
             * 
             * Registers are ordered from the first month in the last financial year to the last month in the current financial year. (stored from index 0 - 25)
             * but, the actual tally these values should be entered into should be the immediate month before the conversion date.
             * If the first register is already on or after that month, the first register is the holder.
             * 
             * Example:- lets say the company file was issued on 2013 November, and the conversion date is 2013 August(because last month records was entered)
             * - so these balances should be entered into july. and then the series opening balance holder will be 
             * the register that shows the month of july in the series.
             */
            var firstPeriodBeforeConversion = ConvertDate.AddMonths(-1);
            // First throws when there are no registers. Validation makes the first register a
            // calendar month, so GetDate below does not throw.
            var firstRegister = _uiRegisters.First();
            if (GetDate(firstRegister) >= firstPeriodBeforeConversion)
            {
                return firstRegister;
            }
            // Yields null when no calendar month matches, for example when the month before
            // conversion lies after the last register.
            return _uiRegisters.FirstOrDefault(t => !t.IsPeriod13 && GetDate(t) == firstPeriodBeforeConversion);
        }

        /// <summary>
        /// Returns the register just before the opening balance holder, stepping over period 13.
        /// With a July start and the holder July 2013 at index 13, index 12 is period 13, so June
        /// 2013 at index 11 is returned. The result is null when the holder is first, and a null
        /// holder gives IndexOf -1, which also returns null.
        /// </summary>
        protected UIAccountRegister GetLastAdjustableRegister()
        {
            var seriesOpeningHolder = GetSeriesOpeningBalanceHolder();

            Func<UIAccountRegister, UIAccountRegister> getAdjustableRegister = currentRegister =>
            {
                var currentIndex = _uiRegisters.IndexOf(currentRegister);
                if (currentIndex <= 0)
                {
                    return null;
                }
                return _uiRegisters[currentIndex - 1];
            };

            var ar = getAdjustableRegister.Invoke(seriesOpeningHolder);

            if (ar != null && ar.IsPeriod13)
            {
                ar = getAdjustableRegister.Invoke(ar);
            }
            return ar;
        }

        /// <summary>
        /// Period 13 has no calendar month, so callers must filter it out before converting.
        /// </summary>
        protected DateTime GetDate(UIAccountRegister ar)
        {
            if (ar.IsPeriod13)
            {
                throw new NotSupportedException("Period 13 cannot be converted to a calendar date.");
            }
            return new DateTime(ar.Year, (int)ar.Month, 1);
        }
        #endregion
    }
}
