// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BankFeedsFindTransactionContainer : IBankFeedsFindTransactionContainer
    {
        public IEnumerable<IBankFeedsFindTransactionJournalLineSummary> JournalLineSummaries { get; set; }
    }
}
