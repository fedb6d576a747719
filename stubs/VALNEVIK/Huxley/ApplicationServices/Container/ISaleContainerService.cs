// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.ApplicationSetting;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// Loads and saves quotes, orders and invoices; a save hands back the saved sale's id, uid,
    /// card id and event id.
    /// </summary>
    public interface ISaleContainerService : IObjectContainerBusinessService<ISaleContainer>
    {
        void ProcessContainer(ISaleContainer container, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId);

        bool ProcessContainer(ISaleContainer container, out IEnumerable<IValidationResult> results, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId);

        /// <summary>
        /// Saves and hands back the composite for the next blank invoice.
        /// </summary>
        ICompositeObject<ISaleContainer> ProcessContainerWithReset(ISaleContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId);

        /// <summary>
        /// Null when validation stopped the save.
        /// </summary>
        ICompositeObject<ISaleContainer> ProcessContainerWithReset(ISaleContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> results, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId);

        bool ProcessContainerWithNegativeInventoryCheck(ISaleContainer container, int saveEventId, bool dataRecordIsNew, List<SaleEventItemLineObject> saleItemLines, out IEnumerable<IValidationResult> results, out int savedSaleId, out Guid savedSaleUId, out int savedCardId, out string savedEventId, out IEnumerable<IBackOrderListSummary> backOrderList);

        ICompositeObject<ISaleContainer> ProcessContainerWithNegativeInventoryCheckAndReset(ISaleContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, int saveEventId, bool dataRecordIsNew, List<SaleEventItemLineObject> saleItemLines, out IEnumerable<IValidationResult> results, out int savedSaleId, out Guid savedSaleUId, out int savedCardId, out string savedEventId, out IEnumerable<IBackOrderListSummary> backOrderList);

        ICompositeObject<ISaleContainer> GetSaleEventContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isReversal);

        ICompositeObject<ISaleContainer> GetSaleEventContainerFromTemplateByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId);

        ICompositeObject<ISaleContainer> GetCompositeObjectNewSaleEventContainer(IEnumerable<IObjectSetVersion> objectSetVersions, ISaleEventResetParameters resetParameters);

        ICompositeObject<ISaleContainer> GetSaleQuoteContainerByid(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isTemplate, int actionId);

        ICompositeObject<ISaleContainer> GetCompositeObjectNewSaleQuoteContainer(IEnumerable<IObjectSetVersion> objectSetVersions, ISaleQuoteResetParameters resetParameters);

        ICompositeObject<ISaleContainer> GetCompositeObjectNewSaleOrderContainer(IEnumerable<IObjectSetVersion> objectSetVersions, ISaleOrderResetParameters resetParameters);

        ICompositeObject<ISaleContainer> GetSaleOrderContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int saleOrderId, bool isTemplate, int actionId);

        IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document);

        IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document);

        IDocument GetDocumentMetadata(string documentId);

        IConveyLinkedDocumentsContainer AddAttachments(ISaleContainer container);

        IDocument[] CopyLinkedDocumentsFromOrderToInvoice(Guid orderUID, Guid invoiceUID, Guid lifecycleUID);
    }
}
