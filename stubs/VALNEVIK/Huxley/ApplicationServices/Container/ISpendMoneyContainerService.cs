// Business-layer stand-in.
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ISpendMoneyContainerService : IObjectContainerBusinessEventService<ISpendMoneyContainer>
    {
        bool ProcessContainer(ISpendMoneyContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid);
        void ProcessContainer(ISpendMoneyContainer container, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid);
        /// <summary>
        /// Saves and hands back the composite for the next blank entry into the account; null when validation stopped the save.
        /// </summary>
        ICompositeObject<ISpendMoneyContainer> ProcessContainerWithReset(ISpendMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid);
        ICompositeObject<ISpendMoneyContainer> ProcessContainerWithReset(ISpendMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid);
        ICompositeObject<ISpendMoneyContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId, int? accountId);
        ICompositeObject<ISpendMoneyContainer> GetSpendMoneyContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        IConveyLinkedDocumentsContainer GetLinkedDocuments(int? id, Guid? uid, Guid? lifecycleUid);
        ICompositeObject<ISpendMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId);
        ICompositeObject<ISpendMoneyContainer> GetNewContainerObjectBySpendMoneyHelper(IEnumerable<IObjectSetVersion> objectSetVersions, ISpendMoneyHelperObject spendMoneyHelper);
        Dictionary<string, int> GetCount(string uidName, List<string> uids);
        IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document);
        IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document);
        IDocument GetDocumentMetadata(string documentId);
    }
}
