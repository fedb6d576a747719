// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IReconcileAccountsContainer : IObjectContainer
    {
        IAccountBalance AccountBalance { get; }
        IEnumerable<IReconcileTransactionJournalLineSummary> JournalLines { get; }
    }
}
