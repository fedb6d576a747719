// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A day of the business calendar and whether it is a working day.
    /// </summary>
    public interface ICalendarDay : IBusinessObject
    {
        DateTime CalendarDate { get; set; }
        
        bool IsWorkingDay { get; set; }
    }
}
