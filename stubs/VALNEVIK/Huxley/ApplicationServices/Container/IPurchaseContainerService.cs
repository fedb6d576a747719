// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// Loads and saves purchase quotes, orders, bills and received items; a save hands back the
    /// saved purchase's id, card id, event id, lifecycle uid and uid.
    /// </summary>
    public interface IPurchaseContainerService : IObjectContainerBusinessService<IPurchaseContainer>
    {
        void ProcessContainer(IPurchaseContainer container, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid);

        bool ProcessContainer(IPurchaseContainer container, out IEnumerable<IValidationResult> results, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid);

        /// <summary>
        /// Saves and hands back the composite for the next blank document.
        /// </summary>
        ICompositeObject<IPurchaseContainer> ProcessContainerWithReset(IPurchaseContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid);

        /// <summary>
        /// Null when validation stopped the save.
        /// </summary>
        ICompositeObject<IPurchaseContainer> ProcessContainerWithReset(IPurchaseContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> results, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid);

        ICompositeObject<IPurchaseContainer> GetCompositeObjectNewPurchaseQuoteContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseQuoteResetParameters resetParameters);

        ICompositeObject<IPurchaseContainer> GetPurchaseQuoteContainerByid(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isTemplate, int actionId);

        ICompositeObject<IPurchaseContainer> GetCompositeObjectNewPurchaseOrderContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseOrderResetParameters resetParameters);

        ICompositeObject<IPurchaseContainer> GetPurchaseOrderContainerByid(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isTemplate, int actionId);

        ICompositeObject<IPurchaseContainer> GetCompositeObjectNewPurchaseBillContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseEventResetParameters resetParameters);

        ICompositeObject<IPurchaseContainer> GetPurchaseBillContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isReversal, bool isTemplate, int actionId);

        ICompositeObject<IPurchaseContainer> GetCompositeObjectNewReceiveItemsContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IReceiveItemsResetParameters resetParameters);

        ICompositeObject<IPurchaseContainer> GetReceiveItemsContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);

        IConveyLinkedDocumentsContainer AddBillAttachments(IPurchaseBillContainer container);

        IPurchasesCardInfo GetPurchasesCardInfo(int cardId);

        IDocument GetDocumentMetadata(string documentId);

        IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document);

        IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document);
    }
}
