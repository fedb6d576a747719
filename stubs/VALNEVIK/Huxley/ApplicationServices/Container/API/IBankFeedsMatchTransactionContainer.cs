// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBankFeedsMatchTransactionContainer : IObjectContainer
    {
        IEnumerable<IBankFeedJournalLine> BankFeedJournalLines { get; set; }
        bool HasUnassociatedAccountWithBankTransaction { get; }
        int? SelectedBankFeedAccount { get; }
    }
}
