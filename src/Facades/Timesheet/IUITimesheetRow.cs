/*
 * Declares one timesheet row: payroll category, activity, job, customer, notes and a start-stop
 * description, followed by hours for seven days and a read-only total.
 */
using System;

using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;

namespace VALNEVIK.Huxley.UI.Model.Facades.Timesheet
{
    public interface IUITimesheetRow
    {
        UIPayrollCategoriesLookup PayrollCategory { get; set; }

        UIActivity Activity { get; set; }

        UIJob Job { get; set; }

        UICard Customer { get; set; }

        String Notes { get; set; }

        String StartStopDescription { get; set; }

        /// <summary>
        /// Each day is nullable, so an empty day can be told apart from zero hours.
        /// </summary>
        Nullable<decimal> Day1 { get; set; }

        Nullable<decimal> Day2 { get; set; }

        Nullable<decimal> Day3 { get; set; }

        Nullable<decimal> Day4 { get; set; }

        Nullable<decimal> Day5 { get; set; }

        Nullable<decimal> Day6 { get; set; }

        Nullable<decimal> Day7 { get; set; }

        /// <summary>
        /// Read-only and nullable, so callers cannot set the total directly.
        /// </summary>
        Nullable<decimal> TotalHours { get; }
    }
}
