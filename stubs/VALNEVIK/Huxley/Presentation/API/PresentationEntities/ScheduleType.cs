// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Whether a schedule is periodic or runs within a period.
    /// </summary>
    public enum ScheduleType
    {
        PeriodicSchedule,
        SubPeriodicSchedule,
    }
}
