// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The business calendar's notes.
    /// </summary>
    public class CalendarEventService : StandInService, ICalendarEventService
    {
        public CalendarEventService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICalendarEvent GetNewItem()
        {
            return Record.Create<ICalendarEvent>();
        }
    }
}
