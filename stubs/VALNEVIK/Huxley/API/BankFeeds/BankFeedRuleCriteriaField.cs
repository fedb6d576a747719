// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public enum BankFeedRuleCriteriaField
    {
        Amount,
        StatementDescription,
    }
}
