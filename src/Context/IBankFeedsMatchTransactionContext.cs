/*
 * UI contract for matching bank feed transactions: it loads match containers per filter, approves,
 * unapproves, hides and unhides transactions, and proposes lines from rules.
 */
using System.Collections.Generic;
using System.Threading;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	public interface IBankFeedsMatchTransactionContext : IUIContainerContext<IBankFeedsMatchTransactionContainer>
	{
		/// <summary>
		/// This overload lets the caller ask to bypass the container cache, while the overload
		/// below takes only the filter.
		/// </summary>
		IBankFeedsMatchTransactionContainer GetMatchTransactionsByAccountId(IBankFeedsMatchTransactionFilter filter, bool forceContainerBypassCache);

		IBankFeedsMatchTransactionContainer GetMatchTransactionsByAccountId(IBankFeedsMatchTransactionFilter filter);

		/// <summary>
		/// Approving takes an account id and returns a refreshed container, whereas unapproving
		/// returns nothing.
		/// </summary>
		IBankFeedsMatchTransactionContainer ApproveTransaction(int accountId, IEnumerable<IBankFeedApproveJournalLine> bankFeedJournalLines);

		void UnapproveTransaction(IEnumerable<IBankFeedJournalLine> bankFeedJournalLines);

		void HideTransactions(IEnumerable<int> bankFeedTransactionIds);

		void UnhideTransactions(IEnumerable<int> bankFeedTransactionIds);

		System.DateTime? GetBankFeedLastRequestDate();

		bool HasUnassociatedAccountWithBankTransaction();

		int? GetSelectedBankFeedAccount();

		IEnumerable<IBankFeedMatchProposedLine> GetProposedTransactionsBasedOnRules(int accountId, int[] bankFeedRuleIds);

		/// <summary>
		/// Callers can use this token source to cancel work tied to the company file.
		/// </summary>
		CancellationTokenSource CancellationCompanyFileCancellationTokenSource { get; }
	}
}
