// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.API.BankFeeds
{
    /// <summary>
    /// A bank feed transaction approved against the ledger.
    /// </summary>
    public interface IBankFeedJournalLine : IBusinessObject
    {
        IJournalLine JournalLine { get; }
        int BankFeedTransactionId { get; }
        int? JournalLineId { get; }
        int? BankFeedRuleId { get; }
    }
}
