/*
 * UI contract that returns a find-transaction container of unreconciled journal transactions,
 * selected by a bank-feeds filter object.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	public interface IBankFeedsFindTransactionContext : IUIContainerBusinessContext<IBankFeedsFindTransactionContainer>
	{
		IBankFeedsFindTransactionContainer GetUnreconciledJournalTransactions(IBankFeedsFindTransactionFilter findTransactionFilter);
	}
}
