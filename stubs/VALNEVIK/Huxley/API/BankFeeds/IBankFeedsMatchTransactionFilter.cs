// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedsMatchTransactionFilter
    {
    }
}
