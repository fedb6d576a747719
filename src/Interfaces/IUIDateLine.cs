/*
 * Declares a line with an optional, settable date.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIDateLine
    {
        DateTime? Date { get; set; }
    }
}
