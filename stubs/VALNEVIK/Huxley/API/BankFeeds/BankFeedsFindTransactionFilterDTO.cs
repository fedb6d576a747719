// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    public class BankFeedsFindTransactionFilterDTO : IBankFeedsFindTransactionFilter
    {
        public int? AccountId { get; set; }
        public int? CardId { get; set; }
        public decimal? FromAmount { get; set; }
        public decimal? ToAmount { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public bool? IsCredit { get; set; }
    }
}
