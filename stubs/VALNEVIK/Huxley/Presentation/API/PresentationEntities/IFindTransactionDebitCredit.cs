// Business-layer stand-in.
using VALNEVIK.Huxley.API;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IFindTransactionDebitCredit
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
        bool IsPeriod13 { get; }
        bool IsCredit { get; }
        decimal? Debit { get; }
        decimal? DebitForeign { get; }
        decimal? Credit { get; }
        decimal? CreditForeign { get; }
        int? ForeignCurrencyId { get; }
        string ForeignCurrencyCode { get; }
        bool IsVoid { get; }
        bool? IsReversal { get; }
        string AccountName { get; }
        bool IsSystem { get; }
        bool HasAttachments { get; set; }
        IEnumerable<IFindTransactionJobAllocation> JobAllocations { get; }
    }
}
