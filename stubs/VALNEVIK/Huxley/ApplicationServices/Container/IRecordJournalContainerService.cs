// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IRecordJournalContainerService : IObjectContainerBusinessService<IRecordJournalContainer>
    {
        void ProcessContainer(IRecordJournalContainer container, out int? updatedId);
        bool ProcessContainer(IRecordJournalContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId);
        ICompositeObject<IRecordJournalContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        ICompositeObject<IRecordJournalContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId);
        IConveyLinkedDocumentsContainer GetLinkedDocuments(int? id, Guid? uid, Guid? lifecycleUid);
        Dictionary<string, int> GetCount(string relationshipKey, List<string> uids);
        IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document);
        IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document);
        IDocument GetDocumentMetadata(string documentId);
    }
}
