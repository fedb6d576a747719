// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintPurchasesEmailSummary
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
        Guid Uid { get; }
        string EmailAddress1 { get; set; }
        string EmailAddress2 { get; set; }
        string EmailAddress3 { get; set; }
        string EmailAddress4 { get; set; }
        string EmailAddress5 { get; set; }
    }
}
