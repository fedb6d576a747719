// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ReconcileAccountsContainer : IReconcileAccountsContainer
    {
        public IAccountBalance AccountBalance { get; set; }
        public IEnumerable<IReconcileTransactionJournalLineSummary> JournalLines { get; set; }
    }
}
