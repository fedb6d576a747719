// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// How often a recurring transaction is due.
    /// </summary>
    public enum ScheduleFrequency
    {
        Monthly,
    }
}
