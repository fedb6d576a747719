// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedApproveJournalLine
    {
        int BankFeedTransactionId { get; set; }
        int? JournalLineId { get; set; }
        int? BankFeedRuleId { get; set; }
    }
}
