// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBankFeedsMatchTransactionContainerService : IObjectContainerService<IBankFeedsMatchTransactionContainer>
    {
        ICompositeObject<IBankFeedsMatchTransactionContainer> GetMatchTransactionsByAccountId(IEnumerable<IObjectSetVersion> objectSetVersions, IBankFeedsMatchTransactionFilter filter);
        ICompositeObject<IBankFeedsMatchTransactionContainer> ApproveTransaction(IEnumerable<IObjectSetVersion> objectSetVersions, int accountId, IEnumerable<IBankFeedApproveJournalLine> bankFeedJournalLines);
        void UnapproveTransaction(IEnumerable<IBankFeedJournalLine> bankFeedJournalLines);
        void HideTransactions(IEnumerable<int> bankFeedTransactionIds);
        void UnhideTransactions(IEnumerable<int> bankFeedTransactionIds);
        IEnumerable<IBankFeedMatchProposedLine> GetProposedTransactionsBasedOnRules(int accountId, int[] bankFeedRuleIds);
    }
}
