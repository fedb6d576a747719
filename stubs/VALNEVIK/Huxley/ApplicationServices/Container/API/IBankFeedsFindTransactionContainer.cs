// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBankFeedsFindTransactionContainer : IObjectContainer
    {
        IEnumerable<IBankFeedsFindTransactionJournalLineSummary> JournalLineSummaries { get; set; }
    }
}
