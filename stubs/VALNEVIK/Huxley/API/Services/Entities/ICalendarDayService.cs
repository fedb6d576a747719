// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    /// <summary>
    /// The business calendar's days that differ from the standard week.
    /// </summary>
    public interface ICalendarDayService : IServiceBase
    {
        ICalendarDay GetCalendarDayByDate(DateTime date);
        
        ICalendarDay GetNewItem();
    }
}
