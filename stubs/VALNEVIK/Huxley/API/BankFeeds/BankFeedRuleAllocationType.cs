// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public enum BankFeedRuleAllocationType
    {
        Amount,
        Percentage,
        ValueAsPercentage,
    }
}
