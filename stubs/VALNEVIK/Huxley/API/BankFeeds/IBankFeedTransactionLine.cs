// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.BankFeeds;
using System;
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedTransactionLine
    {
        int BankFeedTransactionId { get; }
        int BankFeedAccountId { get; }
        DateTime Date { get; }
        decimal Amount { get; }
        string TextField { get; }
        string Description { get; }
        string DescriptionDisplay { get; }
        string Reference { get; }
        BankFeedTransactionType TransType { get; }
        bool IsCredit { get; }
        FeedTransactionStatus Status { get; }
    }
}
