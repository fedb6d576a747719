// Business-layer stand-in.
using VALNEVIK.Huxley.API;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IFindTransactionChargesPayments
    {
        int BusinessEventId { get; }
        bool IsBusinessEventAllowChange { get; }
        bool IsBusinessEventAllowDelete { get; }
        string EventIdentifier { get; }
        SourceJournalType SourceJournal { get; }
        DateTime? Date { get; }
        string Account { get; }
        string Job { get; }
        string Memo { get; }
        string Payee { get; }
        decimal? Charges { get; }
        decimal? Payments { get; }
        decimal? ChargesForeign { get; }
        decimal? PaymentsForeign { get; }
        int? CurrencyId { get; }
        string CurrencyCode { get; }
    }
}
