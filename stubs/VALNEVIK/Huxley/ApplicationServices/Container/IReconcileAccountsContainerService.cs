// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IReconcileAccountsContainerService : IObjectContainerBusinessService<IReconcileAccountsContainer>
    {
        ICompositeObject<IReconcileAccountsContainer> GetReconcileAccountsContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, IReconcileAccountsFilter findFilter);

        /// <summary>
        /// Marks the given journal lines reconciled as at the statement date.
        /// </summary>
        bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate);

        bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate, out IEnumerable<IValidationResult> results, bool ignoreWarnings);

        bool ReconcileEmptyAccount(int id, DateTime? statementDate);

        bool UndoReconciliation(int id, DateTime? statementDate);
    }
}
