// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Compliance
{
    public interface IReportableTransactionsSummary
    {
        int Id { get; }
        string EventId { get; }
        string SupplierName { get; }
        decimal Amount { get; }
        DateTime DateOccurred { get; }
        bool DateOccurredIsPeriod13 { get; }
        decimal? BalanceDue { get; }
        decimal AppliedAmount { get; }
        DateTime? DateClosed { get; }
        PurchaseRegisterStatus? Status { get; }
        int? CardId { get; }
        string Memo { get; }
        bool IsBusinessEventAllowChange { get; }
        PurchaseRegisterType? PurchaseType { get; }
        ReportableTransactionType TransactionType { get; }
        SourceJournalType JournalType { get; }
        bool? TaxablePaymentsReporting { get; }
        bool IsHistorical { get; }
    }
}
