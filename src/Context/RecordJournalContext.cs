/*
 * Connects the journal container service to the shared UI context base. The processing overrides
 * keep the id the service reports in UpdatedId. Loaders pass a service call to InvokeContainerGet,
 * read the result through GetContainerObject, and throw an ObjectIsNull UI exception when it
 * yields null. The linked-document and count members call the service directly and pass it no
 * cache state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context class for the RecordJournal container.
    /// <remarks>This class was generated from the context template.</remarks>
    /// </summary>
    public class RecordJournalContext : UIContextBusinessContainer<IRecordJournalContainer, IRecordJournalContainerService>, IRecordJournalContext
    {
        /// <summary>
        /// Constructor that initializes a new instance from type <see cref="T:RecordJournalContext" />.
        /// </summary>
        /// <param name="companyFile"></param>
        public RecordJournalContext(IUICompanyFile companyFile) : base(companyFile) { }

        /// <summary>
        /// Gets a new instance of type <see cref="T:IRecordJournalContainer" /> that does not contain any state.
        /// </summary>
        /// <returns></returns>
        protected override IRecordJournalContainer GetEmptyContainer()
        {
            return new RecordJournalContainer();
        }

        /// <summary>
        /// Both process overrides write this from the service's reported id; the private setter
        /// leaves it null until one of them runs.
        /// </summary>
        public int? UpdatedId { get; private set; }

        /// <summary>
        /// Process the container.
        /// </summary>
        /// <param name="container">The container.</param>
        protected override void ExecuteProcessContainer(IRecordJournalContainer container)
        {
            int? updatedId;
            // The service reports the id through an out parameter, which is copied to UpdatedId
            // once the call returns.
            ContainerService.ProcessContainer(container, out updatedId);
            UpdatedId = updatedId;
        }

        /// <summary>
        /// Process the container with validation returns.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="validationResults"></param>
        protected override bool ExecuteProcessContainerWithValidation(IRecordJournalContainer container, List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> validationResults2;
            int? updatedId;
            // UpdatedId is stored whether or not processing succeeded, and the service's results
            // are appended to the caller's list rather than replacing it.
            var success = ContainerService.ProcessContainer(container, out validationResults2, out updatedId);
            UpdatedId = updatedId;
            validationResults.AddRange(validationResults2);

            return success;
        }
        
        /// <summary>
        /// Gets a composite object from the <see cref="IRecordJournalContainer" /> object.
        /// </summary>
        /// <returns></returns>
        public IRecordJournalContainer GetReversalContainerObject(int id)
        {
            // The cache state is read here, before the delegate is built, whereas
            // GetContainerObjectByActionId reads it inside the delegate.
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id));
            var container = GetContainerObject();
            // When GetContainerObject yields null after the load, the caller gets an ObjectIsNull
            // UI exception instead of a null return.
            if (container != null) return container;

            throw new Framework.Exception.HuxleyUIException(UIExceptionCode.ObjectIsNull);
        }

        public IRecordJournalContainer GetContainerObjectByActionId(int id)
        {
            InvokeContainerGet(() => ContainerService.GetCompositeObjectFromByActionId(GetCacheState(), id));
            var container = GetContainerObject();

            if (container != null) return container;

            throw new Framework.Exception.HuxleyUIException(UIExceptionCode.ObjectIsNull);
        }
        public IConveyLinkedDocumentsContainer GetLinkedDocuments(IRecordJournalContainer container)
        {
            // Null-conditional access means a null container, or one without an accounting event,
            // passes null for all three identifiers instead of throwing.
            return ContainerService.GetLinkedDocuments(container?.GeneralAccountingEvent?.Id, container?.GeneralAccountingEvent?.UID, container?.GeneralAccountingEvent?.LifecycleUID);
        }
        public Dictionary<string, int> GetCount(string uid)
        {
           // Wraps the single uid in a one-item list and asks the service for counts under the
           // JournalUID key.
           return ContainerService.GetCount("JournalUID", new List<string>() { uid });
        }
        /// <summary>
        /// Linking and unlinking hand the document straight to the service and return its
        /// validation results unchanged.
        /// </summary>
        public IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document)
        {
            return ContainerService.LinkDocument(document);
        }
        public IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document)
        {
            return ContainerService.UnlinkDocument(document);
        }

        public IDocument GetDocumentMetadata(string documentId)
        {
            return ContainerService.GetDocumentMetadata(documentId);
        }
    }
}
