// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public enum BankFeedMatchTransactionFilterType
    {
        All,
    }
}
