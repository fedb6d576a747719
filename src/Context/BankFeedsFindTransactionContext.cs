/*
 * Loads unreconciled journal transactions for a bank-feed find-transaction view. GetEmptyContainer
 * supplies a new BankFeedsFindTransactionContainer as the base class's empty object.
 * GetUnreconciledJournalTransactions wraps a service call that takes the current cache state and
 * the caller's filter, hands it to InvokeContainerGet, and then reads back the container the base
 * class holds.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using Base;
    using VALNEVIK.Huxley.API.ApplicationServices.Container;
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;

    public class BankFeedsFindTransactionContext :
        UIContextBusinessContainer<IBankFeedsFindTransactionContainer, IBankFeedsFindTransactionContainerService>,
        IBankFeedsFindTransactionContext
    {
        public BankFeedsFindTransactionContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IBankFeedsFindTransactionContainer GetEmptyContainer()
        {
            return new BankFeedsFindTransactionContainer();
        }

        public IBankFeedsFindTransactionContainer GetUnreconciledJournalTransactions(IBankFeedsFindTransactionFilter findTransactionFilter)
        {
            // Local functions are used to explicitly show the dependency of this logic and its returned container object
            ICompositeObject<IBankFeedsFindTransactionContainer> GetContainerUnreconciledJournalTransactions()
            {
                return ContainerService.GetUnreconciledJournalTransactions(
                        GetCacheState(), findTransactionFilter);
            }

            // The fetch has to run before GetContainerObject, because the result returned is the
            // container that InvokeContainerGet leaves behind. Passing a lambda rather than a
            // result lets InvokeContainerGet make the service call itself.
            InvokeContainerGet(() => GetContainerUnreconciledJournalTransactions());
            
            return GetContainerObject();
        }
    }
}
