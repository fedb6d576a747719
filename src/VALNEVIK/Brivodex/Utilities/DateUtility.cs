using System;
using HuxleyDates = VALNEVIK.Huxley.Utilities.DateUtility;

namespace VALNEVIK.Brivodex.Utilities
{
    /// <summary>
    /// The date helpers the find-transactions filter uses, answered by the client's date utility.
    /// </summary>
    public static class DateUtility
    {
        /// <summary>
        /// Today on the client.
        /// </summary>
        public static readonly Func<DateTime> TodayForClient = () => HuxleyDates.TodayForClient();

        public static DateTime GetFirstDayOfThisMonth(DateTime date)
        {
            return HuxleyDates.GetFirstDayOfThisMonth(date);
        }

        public static DateTime? GetEndOfDay(DateTime? date)
        {
            return date.HasValue ? HuxleyDates.GetEndOfDay(date.Value) : (DateTime?)null;
        }

        public static DateTime ToKind(DateTime value, DateTimeKind kind)
        {
            return HuxleyDates.ToKind(value, kind);
        }
    }
}
