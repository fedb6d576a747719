/*
 * Lists which transaction kinds, alone or in pairs, a clone applies to, with None and All as the
 * extremes.
 */
using VALNEVIK.Huxley.API.Core.Attribute;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public enum CloneTypes
    {
        None,
        All,
        Order,
        Quote,
        Event,
        ReceiveItem,
        EventQuote,
        EventOrder,
        QuoteOrder
    }
}
