/*
 * Declares a business event with a settable occurrence date and event id.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIBusinessEvent
    {
        DateTime DateOccurred { get; set; }
        string EventId { get; set; }
    }
}
