// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintPurchasesSummary
    {
        int Id { get; }
        string Supplier { get; }
        decimal Amount { get; }
        decimal? AmountForeign { get; }
        string ForeignCurrencyCode { get; }
        int CardId { get; }
        string PurchaseNumber { get; }
        DateTime DateOccurred { get; }
        PrintSource Type { get; }
    }
}
