// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedMatchProposedLine
    {
        int BankFeedTransactionId { get; }
        int? BankFeedRuleId { get; }
        BankFeedRuleType BankFeedRuleType { get; }
        int? CardId { get; }
        string Memo { get; }
        string EventId { get; }
    }
}
