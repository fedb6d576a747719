// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPurchaseRegisterSummary
    {
        int Id { get; }
        DateTime DateOccurred { get; }
        string EventId { get; }
        string CustomerPurchaseOrderIdentifier { get; }
        string SupplierName { get; }
        decimal Amount { get; }
        decimal? AmountForeign { get; }
        decimal AppliedAmount { get; }
        decimal BalanceDue { get; }
        decimal BalanceDueForeign { get; }
        int? CardId { get; }
        DateTime? DateClosed { get; }
        string ForeignCurrencyCode { get; }
        int? ForeignCurrencyId { get; }
        decimal? GainLossAmount { get; }
        bool? HasAttachedDocuments { get; set; }
        string Memo { get; }
        DateTime? PromisedDate { get; }
        PurchaseRegisterType PurchaseType { get; }
        PurchaseRegisterStatus Status { get; }
    }
}
