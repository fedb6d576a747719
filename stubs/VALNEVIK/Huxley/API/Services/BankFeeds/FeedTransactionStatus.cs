// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.BankFeeds
{
    public enum FeedTransactionStatus
    {
        New,
        Hidden,
    }
}
