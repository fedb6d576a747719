// Business-layer stand-in.
using VALNEVIK.Huxley.API;
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBankRegisterSummary
    {
        decimal? Deposit { get; }
        decimal? Withdrawal { get; }
        SourceJournalType SourceJournal { get; }
        string AccountName { get; }
        string Account { get; }
        string Payee { get; }
        string Memo { get; }
        string EventIdentifier { get; }
        DateTime Date { get; }
        decimal? Balance { get; }
        bool IsSplitAccount { get; }
    }
}
