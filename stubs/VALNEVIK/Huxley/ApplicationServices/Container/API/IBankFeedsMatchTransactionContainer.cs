// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBankFeedsMatchTransactionContainer : IObjectContainer
    {
        IEnumerable<IBankFeedTransactionLine> BankFeedTransactionLines { get; }
        IEnumerable<IBankFeedJournalLine> BankFeedJournalLines { get; set; }
        bool HasUnassociatedAccountWithBankTransaction { get; }
        int? SelectedBankFeedAccount { get; }
    }
}
