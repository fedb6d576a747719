// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBankFeedsFindTransactionJournalLineSummary
    {
        int JournalLineId { get; }
        int? BusinessEventId { get; }
        string EventId { get; }
        int? AccountId { get; }
        DateTime? DateOccurred { get; }
        string Description { get; }
        int? JobId { get; }
        decimal Amount { get; }
        bool IsCredit { get; }
        bool Cleared { get; }
        DateTime? ReconciledDate { get; }
    }
}
