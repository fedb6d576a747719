// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public enum BankFeedRuleType
    {
        BillMatching,
        Ignore,
        Info,
        InvoiceMatching,
        Payment,
        Receipt,
    }
}
