// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A schedule due once every period of its frequency.
    /// </summary>
    public interface IPeriodicSchedule : ISchedule
    {
        string Name { get; set; }

        ScheduleFrequency Frequency { get; set; }

        DateTime? StartDate { get; set; }

        DateTime NextDueDate { get; set; }

        DateTime? NextDueDate2 { get; set; }

        RepetitionType Recurrence { get; set; }

        DateTime? EndDate { get; set; }

        int? Times { get; set; }

        int? RemainingTimes { get; set; }
    }
}
