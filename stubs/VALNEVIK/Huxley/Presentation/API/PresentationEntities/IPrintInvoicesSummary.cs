// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintInvoicesSummary : IEntity
    {
        Guid Uid { get; }
        string Payee { get; }
        decimal Amount { get; }
        decimal? AmountForeign { get; }
        string ForeignCurrencyCode { get; }
        int CardId { get; }
        string InvoiceNumber { get; }
        DateTime DateOccurred { get; }
        PrintSource Type { get; }
    }
}
