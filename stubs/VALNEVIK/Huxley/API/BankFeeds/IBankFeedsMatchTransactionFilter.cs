// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    /// <summary>
    /// Which bank feed transactions the match screen asks for.
    /// </summary>
    public interface IBankFeedsMatchTransactionFilter
    {
        int? AccountId { get; }
        BankFeedMatchTransactionFilterType SelectedTransactionType { get; }
        DateTime? StartDate { get; }
        DateTime? EndDate { get; }
    }
}
