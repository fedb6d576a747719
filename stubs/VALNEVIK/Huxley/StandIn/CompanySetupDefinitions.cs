// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of the company file and setup records.
    /// </summary>
    public static class CompanySetupDefinitions
    {
        public static void Register()
        {
            // The financial year starts the month after its last month: in the calendar year
            // before the one it is named after, unless it ends in December.
            Record.Define<IAccountingProperties>("StartOfFinancialYear", (properties, arguments) =>
            {
                var lastMonth = properties.LastFiscalMonth < 1 || properties.LastFiscalMonth > 12 ? 12 : properties.LastFiscalMonth;
                var year = properties.CurrentFiscalYear < 1 ? DateTime.Today.Year : properties.CurrentFiscalYear;
                return lastMonth == 12 ? new DateTime(year, 1, 1) : new DateTime(year - 1, lastMonth + 1, 1);
            });

            // A schedule is overdue by the days since its next due date; null when not yet due.
            Record.Define<IScheduleList>("Overdue", (schedule, arguments) =>
                schedule.NextDue.HasValue && schedule.NextDue.Value.Date < DateTime.Today
                    ? (int?)(DateTime.Today - schedule.NextDue.Value.Date).Days
                    : null);
        }
    }
}
