// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public enum BankFeedTransactionType
    {
        ChequeOrDirectDebit,
        Deposit,
    }
}
