// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public class ReceiptSummaryFilterDTO : IReceiptSummaryFilter
    {
        public string ReceiptNumbersFrom { get; set; }
        public string ReceiptNumbersTo { get; set; }
        public DateTime? ReceiptsDatedFrom { get; set; }
        public DateTime? ReceiptsDatedTo { get; set; }
        public bool UnprintedOrUnsentOnly { get; set; }
    }
}
