/*
 * Extends the IReconcileAccountsContainer business context with a filter-based loader,
 * reconciliation of journal lines, of an empty account and its undo. Each of these returns a bool
 * and takes an optional statement date.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IReconcileAccountsContext:IUIContainerBusinessContext<IReconcileAccountsContainer>
    {
        IReconcileAccountsContainer GetAccountDataContainerObject(IReconcileAccountsFilter findFilter);
        bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate);
        /// <summary>
        /// Adds validation output and an ignoreWarnings switch to the plain overload, which yields
        /// only a bool. Callers that need the validation results must use this one.
        /// </summary>
        bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate, out IEnumerable<IValidationResult> results, bool ignoreWarnings);
        bool ReconcileEmptyAccount(int id, DateTime? statementDate);

        bool UndoReconciliation(int id, DateTime? statementDate);
    }
}
