// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The business calendar's days that differ from the standard week, one record a date.
    /// </summary>
    public class CalendarDayService : StandInService, ICalendarDayService
    {
        public CalendarDayService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICalendarDay GetCalendarDayByDate(DateTime date)
        {
            return Data.Find<ICalendarDay>(SetType.CalendarDay, d => d.CalendarDate.Date == date.Date);
        }

        public ICalendarDay GetNewItem()
        {
            return Record.Create<ICalendarDay>();
        }
    }
}
