using System;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    public static class DateUtility
    {
        /// <summary>
        /// Today's date on this computer, with no time of day.
        /// </summary>
        public static readonly Func<DateTime> TodayForClient = () => DateTime.Today;

        /// <summary>
        /// The date and time now on this computer.
        /// </summary>
        public static readonly Func<DateTime> NowForClient = () => DateTime.Now;

        /// <summary>
        /// The first day of payroll year <paramref name="payrollYear"/>: a payroll year runs from
        /// 1 July of the year before to 30 June of the year it is named after.
        /// </summary>
        public static DateTime PayrollYearStartDate(int payrollYear)
        {
            return new DateTime(payrollYear - 1, 7, 1);
        }

        /// <summary>
        /// The last day of payroll year <paramref name="payrollYear"/>, 30 June.
        /// </summary>
        public static DateTime PayrollYearEndDate(int payrollYear)
        {
            return new DateTime(payrollYear, 6, 30);
        }

        /// <summary>
        /// The payroll year <paramref name="date"/> falls in, named after the year it ends in.
        /// </summary>
        public static int GetPayrollYear(DateTime date)
        {
            return date.Month >= 7 ? date.Year + 1 : date.Year;
        }

        /// <summary>
        /// True when <paramref name="date"/> is before <paramref name="today"/> but in the same
        /// Australian financial year (1 July to 30 June).
        /// </summary>
        public static bool IsPastDateInCurrentFinancialYearAU(this DateTime date, DateTime today)
        {
            var financialYear = GetPayrollYear(today);
            return date.Date < today.Date && date.Date >= PayrollYearStartDate(financialYear);
        }

        /// <summary>
        /// The first day of the month <paramref name="date"/> falls in, at midnight.
        /// </summary>
        public static DateTime GetFirstDayOfThisMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1, 0, 0, 0, date.Kind);
        }

        /// <summary>
        /// The last moment of the day <paramref name="date"/> falls in (23:59:59.999).
        /// </summary>
        public static DateTime GetEndOfDay(DateTime date)
        {
            return date.Date.AddDays(1).AddMilliseconds(-1);
        }

        /// <summary>
        /// The last day of the given month, at midnight.
        /// </summary>
        public static DateTime GetMonthEndDay(int year, int month)
        {
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }

        /// <summary>
        /// The last day of the date's month; with endOfDay its last moment rather than its start.
        /// </summary>
        public static DateTime GetMonthEnd(this DateTime date, bool endOfDay)
        {
            var monthEnd = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month), 0, 0, 0, date.Kind);
            return endOfDay ? monthEnd.AddDays(1).AddTicks(-1) : monthEnd;
        }

        /// <summary>
        /// A time span of <paramref name="days"/> days going back, for example -1 day for 1.
        /// </summary>
        public static TimeSpan GetNegativeTimeSpan(int days)
        {
            return TimeSpan.FromDays(-Math.Abs(days));
        }

        /// <summary>
        /// The same date and time marked with <paramref name="kind"/>, without converting it.
        /// </summary>
        public static DateTime ToKind(this DateTime value, DateTimeKind kind)
        {
            return DateTime.SpecifyKind(value, kind);
        }

        /// <summary>
        /// As above for a date that may be missing; no date stays no date.
        /// </summary>
        public static DateTime? ToKind(this DateTime? value, DateTimeKind kind)
        {
            return value.HasValue ? DateTime.SpecifyKind(value.Value, kind) : (DateTime?)null;
        }

        /// <summary>
        /// A short code for the time zone: the capitals of its current name (standard or daylight
        /// time), such as "AEST" for "AUS Eastern Standard Time"; a name without capitals is used whole.
        /// </summary>
        public static string GetTimeZoneCode(TimeZoneInfo timeZone)
        {
            if (timeZone == null)
                return string.Empty;

            var name = timeZone.IsDaylightSavingTime(DateTime.Now) ? timeZone.DaylightName : timeZone.StandardName;
            if (string.IsNullOrEmpty(name))
                return timeZone.Id;

            var capitals = new string(name.Where(char.IsUpper).ToArray());
            return capitals.Length > 1 ? capitals : name;
        }
    }
}
