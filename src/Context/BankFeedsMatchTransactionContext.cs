/*
 * Handles bank-feed matching for the UI. It fetches match transactions for an account, approves
 * and unapproves journal lines, hides and unhides transactions, and proposes lines from rules,
 * mostly by forwarding to the container service. The fetch methods load through InvokeContainerGet
 * and return the container held by the base class. ApproveTransaction copies the service's journal
 * lines into that held container instead of replacing it. The two query helpers read the held
 * container, so they reflect the last fetch and return false or null when none is loaded.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using System; 
    using System.Collections.Generic; 
    using System.Threading; 

    using VALNEVIK.Huxley.ApplicationServices.Container.API; 
    using VALNEVIK.Huxley.API.BankFeeds; 
    using VALNEVIK.Huxley.UI.API.Base; 

    public class BankFeedsMatchTransactionContext : 
        Base.UIContextContainer<IBankFeedsMatchTransactionContainer, IBankFeedsMatchTransactionContainerService>,
        IBankFeedsMatchTransactionContext
    {       

        /// <summary>
        /// Assigned once in the constructor from the company file's CancellationTokenSource. It
        /// holds the same reference, so cancelling through this property cancels the company file's
        /// source.
        /// </summary>
        private readonly CancellationTokenSource _cancellationCompanyFileCancellationTokenSource;
        public CancellationTokenSource CancellationCompanyFileCancellationTokenSource => _cancellationCompanyFileCancellationTokenSource;

        public BankFeedsMatchTransactionContext(IUICompanyFile companyFile) : base(companyFile)
        {
            _cancellationCompanyFileCancellationTokenSource = companyFile.CancellationTokenSource;
        }

        /// <summary>
        /// forceContainerBypassCache is passed on to InvokeContainerGet. A call that passes only a
        /// filter binds to the one-parameter overload below, not to this one with its default of
        /// false.
        /// </summary>
        public IBankFeedsMatchTransactionContainer GetMatchTransactionsByAccountId(IBankFeedsMatchTransactionFilter filter, bool forceContainerBypassCache = false)
        {
            InvokeContainerGet(() => ContainerService.GetMatchTransactionsByAccountId(GetCacheState(), filter), forceContainerBypassCache);
            return GetContainerObject();
        }       
        
        public IBankFeedsMatchTransactionContainer GetMatchTransactionsByAccountId(IBankFeedsMatchTransactionFilter filter)
        {
            InvokeContainerGet(() => ContainerService.GetMatchTransactionsByAccountId(GetCacheState(), filter));

            return GetContainerObject();
        }      

        public IBankFeedsMatchTransactionContainer ApproveTransaction(int accountId, IEnumerable<IBankFeedApproveJournalLine> bankFeedJournalLines)
        {
            // Only BankFeedJournalLines is copied from the service result into the currently held
            // container. The rest of the service's container is discarded.
            ICompositeObject<IBankFeedsMatchTransactionContainer> container = ContainerService.ApproveTransaction(GetCacheState(), accountId, bankFeedJournalLines);
            var bankFeedsContainer = GetContainerObject();
            bankFeedsContainer.BankFeedJournalLines = container.ObjectContainer.BankFeedJournalLines;

            return bankFeedsContainer;
        }

        public void UnapproveTransaction(IEnumerable<IBankFeedJournalLine> bankFeedJournalLines)
        {
            ContainerService.UnapproveTransaction(bankFeedJournalLines);
        }

        public void HideTransactions(IEnumerable<int> bankFeedTransactionIds)
        {
            ContainerService.HideTransactions(bankFeedTransactionIds);
        }

        public void UnhideTransactions(IEnumerable<int> bankFeedTransactionIds)
        {
            ContainerService.UnhideTransactions(bankFeedTransactionIds);
        }

        public DateTime? GetBankFeedLastRequestDate()
        {
            return CompanySettings.BankFeedLastRequest;
        }

        /// <summary>
        /// Returns false when no container has been loaded yet. Otherwise it returns the flag from
        /// the last fetched container.
        /// </summary>
        public bool HasUnassociatedAccountWithBankTransaction()
        {
            var container = GetContainerObject();
            if(container == null)
            {
                return false;
            }

            return container.HasUnassociatedAccountWithBankTransaction;
        }

        public int? GetSelectedBankFeedAccount()
        {
            var container = GetContainerObject();
            if (container == null)
            {
                return null;
            }

            return container.SelectedBankFeedAccount;
            
        }

        public IEnumerable<IBankFeedMatchProposedLine> GetProposedTransactionsBasedOnRules(int accountId, int[] bankFeedRuleIds)
        {
            return ContainerService.GetProposedTransactionsBasedOnRules(accountId, bankFeedRuleIds);
        }
    }
}
