// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    /// <summary>
    /// Which unreconciled journal lines the find transaction screen asks for.
    /// </summary>
    public interface IBankFeedsFindTransactionFilter
    {
        int? AccountId { get; }
        int? CardId { get; }
        decimal? FromAmount { get; }
        decimal? ToAmount { get; }
        DateTime? FromDate { get; }
        DateTime? ToDate { get; }
        bool? IsCredit { get; }
    }
}
