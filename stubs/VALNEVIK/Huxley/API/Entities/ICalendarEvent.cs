// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A note on the business calendar for a month or one of its days.
    /// </summary>
    public interface ICalendarEvent : IBusinessObject
    {
        DateTime CalendarDate { get; set; }
        
        string Description { get; set; }
        
        bool IsDayOfMonthSpecific { get; set; }
    }
}
