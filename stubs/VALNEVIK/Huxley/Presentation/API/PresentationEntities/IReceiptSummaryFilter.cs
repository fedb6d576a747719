// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Which customer receipts to print or e-mail: a number range, a date range, and whether only
    /// those not printed or sent yet.
    /// </summary>
    public interface IReceiptSummaryFilter
    {
        string ReceiptNumbersFrom { get; }
        string ReceiptNumbersTo { get; }
        DateTime? ReceiptsDatedFrom { get; }
        DateTime? ReceiptsDatedTo { get; }
        bool UnprintedOrUnsentOnly { get; }
    }
}
