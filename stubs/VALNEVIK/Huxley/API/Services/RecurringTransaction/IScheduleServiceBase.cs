// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.API.Services.RecurringTransaction
{
    /// <summary>
    /// Makes new schedules of one kind.
    /// </summary>
    public interface IScheduleServiceBase<T> where T : class, IPeriodicSchedule
    {
        T GetNewItem();
    }
}
