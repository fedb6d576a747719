// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    /// <summary>
    /// The business calendar's notes.
    /// </summary>
    public interface ICalendarEventService : IServiceBase
    {
        ICalendarEvent GetNewItem();
    }
}
