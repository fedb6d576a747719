// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IMatchBankTransactionsWithJournalLines
    {
        int JournalLineId { get; }
    }
}
