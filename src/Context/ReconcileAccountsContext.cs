/*
 * Business-container context for account reconciliation. It loads a container for a given filter
 * and processes it with or without validation. Reconcile, empty-account reconcile and undo calls
 * go straight to the container service, which returns a success flag for each. Only the load runs
 * through the base fetch and container read-back; the other operations do not use the context's
 * stored container.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ReconcileAccountsContext : UIContextBusinessContainer<IReconcileAccountsContainer, IReconcileAccountsContainerService>, IReconcileAccountsContext
    {
        public ReconcileAccountsContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IReconcileAccountsContainer GetEmptyContainer()
        {
            return new ReconcileAccountsContainer();
        }

        public IReconcileAccountsContainer GetAccountDataContainerObject(IReconcileAccountsFilter findFilter)
        {
            // Unlike the fetches that capture the cache state first, this lambda reads it when the
            // base actually runs the call.
            InvokeContainerGet(()=>ContainerService.GetReconcileAccountsContainerObject(GetCacheState(), findFilter));
            var container = GetContainerObject();
            // A null container throws UnableToRetrieveContainer, so a successful return is never
            // null.
            if (container != null)
                return container;
            else
                throw new HuxleyUIException(UIExceptionCode.UnableToRetrieveContainer);
        }

        protected override void ExecuteProcessContainer(IReconcileAccountsContainer container)
        {
            ContainerService.ProcessContainer(container);
        }

        /// <summary>
        /// Returns the service's success flag and appends every validation result to the caller's
        /// list, keeping entries already in it.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IReconcileAccountsContainer container, 
                                                                      List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> validationResultsList;

            var success = ContainerService.ProcessContainer(container, out validationResultsList);
            validationResults.AddRange(validationResultsList);

            return success;
        }

        public bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate)
        {
            return ContainerService.Reconcile(journalLine, statementDate);
        }

        /// <summary>
        /// ignoreWarnings is passed through to the service. results always carries back what the
        /// service reported, whether or not the reconcile succeeded.
        /// </summary>
        public bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate, out IEnumerable<IValidationResult> results, bool ignoreWarnings)
        {
            return ContainerService.Reconcile(journalLine, statementDate, out results, ignoreWarnings);
        }

        /// <summary>
        /// This method and UndoReconciliation both take an id and an optional statement date, and
        /// return the service's result unchanged.
        /// </summary>
        public bool ReconcileEmptyAccount(int id, DateTime? statementDate)
        {
            return ContainerService.ReconcileEmptyAccount(id, statementDate);
        }

        public bool UndoReconciliation(int id, DateTime? statementDate)
        {
            return ContainerService.UndoReconciliation(id, statementDate);
        }
    }
}
