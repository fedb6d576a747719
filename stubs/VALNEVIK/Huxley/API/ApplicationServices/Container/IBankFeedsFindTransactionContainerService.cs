// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IBankFeedsFindTransactionContainerService : IObjectContainerBusinessService<IBankFeedsFindTransactionContainer>
    {
        ICompositeObject<IBankFeedsFindTransactionContainer> GetUnreconciledJournalTransactions(IEnumerable<IObjectSetVersion> objectSetVersions, IBankFeedsFindTransactionFilter findTransactionFilter);
    }
}
