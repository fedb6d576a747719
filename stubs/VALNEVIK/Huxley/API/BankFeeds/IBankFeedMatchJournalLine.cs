// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedMatchJournalLine
    {
        string Memo { get; }
        bool? IsCredit { get; }
    }
}
