// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintInvoicesEmailSummary : IEntity
    {
        string EmailAddress1 { get; }
        string EmailAddress2 { get; }
        string EmailAddress3 { get; }
        string EmailAddress4 { get; }
        string EmailAddress5 { get; }
        int? OnlinePaymentMethod { get; }
        string InvoiceStatus { get; }
        int CardId { get; }
        string InvoiceNumber { get; }
        DateTime DateOccurred { get; }
        string Payee { get; }
        decimal Amount { get; }
        decimal? AmountForeign { get; }
        string ForeignCurrencyCode { get; }
        PrintSource Type { get; }
        Guid Uid { get; }
    }
}
