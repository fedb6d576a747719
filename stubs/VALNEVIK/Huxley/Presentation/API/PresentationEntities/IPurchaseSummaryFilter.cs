// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPurchaseSummaryFilter
    {
        int? CardId { get; set; }
        short PrintNCopiesOfEach { get; set; }
        PurchaseType PurchaseType { get; set; }
        PurchaseStatus PurchaseStatus { get; set; }
        bool UnprintedOrUnsentOnly { get; set; }
        DateTime? PurchasesDatedFrom { get; set; }
        DateTime? PurchasesDatedTo { get; set; }
        string PurchaseOrderNumbersFrom { get; set; }
        string PurchaseOrderNumbersTo { get; set; }
    }
}
