// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    /// <summary>
    /// A bank account that sends a feed, and the ledger account it is linked to.
    /// </summary>
    public interface IBankFeedAccount : IBusinessObject
    {
        int? AccountId { get; set; }
        BankValueObject BankValueObject { get; }
        string BankAccountName { get; }
        string BankNumber { get; }
        string BankAccountNumber { get; }
        string BankAccountType { get; }
        string RegistrationStatus { get; }
    }
}
