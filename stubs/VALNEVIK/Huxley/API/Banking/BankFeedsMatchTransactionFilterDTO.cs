// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.BankFeeds;

namespace VALNEVIK.Huxley.API.Banking
{
    public class BankFeedsMatchTransactionFilterDTO : IBankFeedsMatchTransactionFilter
    {
        public int? AccountId { get; set; }
        public BankFeedMatchTransactionFilterType SelectedTransactionType { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
