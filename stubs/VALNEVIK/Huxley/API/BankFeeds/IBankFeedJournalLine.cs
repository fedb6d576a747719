// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedJournalLine
    {
        IJournalLine JournalLine { get; }
        bool IsNew { get; }
    }
}
