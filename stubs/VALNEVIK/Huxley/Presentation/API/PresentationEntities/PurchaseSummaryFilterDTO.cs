// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public class PurchaseSummaryFilterDTO : IPurchaseSummaryFilter
    {
        public int? CardId { get; set; }

        public short PrintNCopiesOfEach { get; set; }

        public PurchaseType PurchaseType { get; set; }

        public PurchaseStatus PurchaseStatus { get; set; }

        public bool UnprintedOrUnsentOnly { get; set; }

        public DateTime? PurchasesDatedFrom { get; set; }

        public DateTime? PurchasesDatedTo { get; set; }

        public string PurchaseOrderNumbersFrom { get; set; }

        public string PurchaseOrderNumbersTo { get; set; }
    }
}
