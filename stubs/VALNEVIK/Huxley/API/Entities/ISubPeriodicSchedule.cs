// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A periodic schedule that also reminds within each period.
    /// </summary>
    public interface ISubPeriodicSchedule : IPeriodicSchedule
    {
        int AdvancedDaysReminder { get; set; }

        ScheduleFrequency SubPeriodFrequency { get; set; }

        DateTime? SubPeriodNextDue { get; set; }
    }
}
