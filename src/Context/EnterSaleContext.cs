/*
 * Builds and saves the three kinds of sale (invoice, quote, order) for the sale entry screen,
 * using SaleFormType to pick the empty container, the loading call and the save path. Saving goes
 * through one of four private paths, chosen by whether a reset is wanted and whether the
 * negative-inventory check is on. Each path writes the new sale's ids into the saved-id fields and
 * sets or clears BackOrderList. A save with reset keeps the composite the service returns in
 * _resetComposite. The next GetCompositeObjectNew… call then uses it once instead of asking the
 * service again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.ApplicationServices.ApplicationSetting;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Core;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Extension;
using VALNEVIK.Huxley.UI.Framework.Lookup;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class EnterSaleContext : UIContextBusinessContainer<ISaleContainer, ISaleContainerService>, IEnterSaleContext
    {
        #region Constructor

        public EnterSaleContext(UI.API.Base.IUICompanyFile cf)
            : base(cf)
        { }

        public EnterSaleContext(UI.API.Base.IUIContext context)
            : base(context)
        { }
        #endregion

        #region Properties

        /// <summary>
        /// Selects the container subtype, the loader used by GetLinkedDocument, and whether a reset
        /// save is possible (only Invoice qualifies).
        /// </summary>
        public EnterSalesFormType SaleFormType { get; set; }

        private int _savedSaleId;
        /// <summary>
        /// Holds the id of the sale written by the most recent processing call; it is filled
        /// through ref or out arguments to the container service.
        /// </summary>
        public int SavedSaleId
        {
            get { return _savedSaleId; }
        }

        private Guid _savedSaleUId;

        public Guid SavedSaleUId
        {
            get { return _savedSaleUId; }
        }

        private int _savedCardId;

        /// <summary>
        /// Unlike the other saved ids, this one has a setter, so a caller can preset the card id
        /// that the ref-based save paths pass in. The out-based inventory paths overwrite it
        /// without reading it.
        /// </summary>
        public int SavedCardId
        {
            get { return _savedCardId; }
            set { _savedCardId = value; }
        }

        private string _savedEventId;

        public string SavedEventId
        {
            get { return _savedEventId; }
        }

        /// <summary>
        /// Only has an effect when SaleFormType is Invoice; see ProcessWithReset.
        /// </summary>
        public bool SaveWithReset { get; set; }
        public bool IsCheckNegativeInventory { get; set; }

        #region Container Service Stuff

        /// <summary>
        /// SaveEventId, DataRecordIsNew and SaleItemLines are read only by the two
        /// negative-inventory save paths, so they must be set before a save with
        /// IsCheckNegativeInventory on.
        /// </summary>
        public int SaveEventId { get; set; }
        public bool DataRecordIsNew { get; set; }
        public List<SaleEventItemLineObject> SaleItemLines { get; set; }

        /// <summary>
        /// Set from the service by the negative-inventory save paths and reset to null by the other
        /// validated save paths, so it only reflects the latest save.
        /// </summary>
        public IEnumerable<IBackOrderListSummary> BackOrderList { get; set; }

        #endregion
        #endregion
        /// <summary>
        /// Composite returned by the last save with reset, held until one GetCompositeObjectNew…
        /// call takes it; ProcessWithReset clears it at the start of every processing call.
        /// </summary>
        ICompositeObject<ISaleContainer> _resetComposite;

        #region protected/private methods
        protected override ISaleContainer GetEmptyContainer()
        {
            // Starts as a plain SaleContainer, so any SaleFormType value not matched below falls
            // back to the base type.
            ISaleContainer uiSaleContainer = new SaleContainer();
            switch (SaleFormType)
            {
                case EnterSalesFormType.Invoice:
                    uiSaleContainer = new SaleEventContainer();
                    break;
                case EnterSalesFormType.Quote:
                    uiSaleContainer = new SaleQuoteContainer();
                    break;
                case EnterSalesFormType.Order:
                    uiSaleContainer = new SaleOrderContainer();
                    break;
            }
            return uiSaleContainer;
        }

        protected override void ExecuteProcessContainer(ISaleContainer container)
        {
            // ProcessWithReset runs first and clears any old composite; on the reset path the
            // returned composite is kept for the next "new" container request.
            if (ProcessWithReset())
            {
                _resetComposite = ContainerService.ProcessContainerWithReset(container, GetCacheState(),
                    ref _savedSaleId, ref _savedSaleUId, ref _savedCardId, ref _savedEventId);
            }
            else
            {
                ContainerService.ProcessContainer(container, ref _savedSaleId, ref _savedSaleUId, ref _savedCardId,
                    ref _savedEventId);
            }
        }

        protected override bool ExecuteProcessContainerWithValidation(ISaleContainer container,
            List<IValidationResult> validationResults)
        {
            bool success;
            IEnumerable<IValidationResult> results;
            if (ProcessWithReset())
            {
                // Four routes: reset and inventory check, reset only, inventory check only, or
                // neither. For example, an Invoice with SaveWithReset and IsCheckNegativeInventory
                // both true takes the first route.
                _resetComposite = IsCheckNegativeInventory
                    ? ProcessContainerWithNegativeInventoryCheckAndReset(container, out results)
                    : ProcessContainerWithReset(container, out results);
                // On the reset routes, success means the service returned a composite; a null
                // composite counts as failure.
                success = _resetComposite != null;
            }
            else
            {
                success = IsCheckNegativeInventory
                    ? ProcessContainerWithNegativeInventoryCheck(container, out results)
                    : ProcessContainer(container, out results);
            }
            // Results from whichever route ran are appended to the caller's list rather than
            // replacing it.
            validationResults.AddRange(results);
            return success;
        }

        private bool ProcessContainer(ISaleContainer container, out IEnumerable<IValidationResult> results)
        {
            var retVal = ContainerService.ProcessContainer(container, out results, ref _savedSaleId, ref _savedSaleUId,
                ref _savedCardId, ref _savedEventId);
            // Cleared here so that a back-order list from an earlier inventory-checked save is not
            // reported for this save.
            BackOrderList = null;
            return retVal;
        }

        private ICompositeObject<ISaleContainer> ProcessContainerWithReset(ISaleContainer container,
            out IEnumerable<IValidationResult> results)
        {
            var cachedObjects = GetCacheState();
            var resetComposite = ContainerService.ProcessContainerWithReset(container, cachedObjects,
                out results, ref _savedSaleId, ref _savedSaleUId, ref _savedCardId, ref _savedEventId);
            BackOrderList = null;
            return resetComposite;
        }

        private bool ProcessContainerWithNegativeInventoryCheck(ISaleContainer container,
            out IEnumerable<IValidationResult> results)
        {
            IEnumerable<IBackOrderListSummary> backOrderList;
            // The saved ids go in as out arguments here, so their earlier values are discarded
            // rather than passed to the service.
            var retVal = ContainerService.ProcessContainerWithNegativeInventoryCheck(container,
                SaveEventId, DataRecordIsNew, SaleItemLines,
                out results, out _savedSaleId, out _savedSaleUId, out _savedCardId, out _savedEventId, out backOrderList);
            BackOrderList = backOrderList;
            return retVal;
        }

        private ICompositeObject<ISaleContainer> ProcessContainerWithNegativeInventoryCheckAndReset(ISaleContainer container, out IEnumerable<IValidationResult> results)
        {
            IEnumerable<IBackOrderListSummary> backOrderList;
            var cachedObjects = GetCacheState();
            var resetComposite = ContainerService.ProcessContainerWithNegativeInventoryCheckAndReset(container,
                cachedObjects, SaveEventId, DataRecordIsNew, SaleItemLines,
                out results, out _savedSaleId, out _savedSaleUId, out _savedCardId, out _savedEventId, out backOrderList);
            BackOrderList = backOrderList;
            return resetComposite;
        }

        /// <summary>
        /// Clears _resetComposite as a side effect, so each processing call starts without a
        /// leftover composite. For example, a Quote with SaveWithReset true returns false, because
        /// only Invoice forms reset.
        /// </summary>
        private bool ProcessWithReset()
        {
            _resetComposite = null;
            var eventEntry = SaleFormType == EnterSalesFormType.Invoice;
            return eventEntry && SaveWithReset;
        }

        private bool HasPrefetchedResetCompositeObject()
        {
            return _resetComposite != null;
        }

        /// <summary>
        /// Single-use hand-off: it returns the held composite and clears the field, so a second
        /// request goes back to the container service.
        /// </summary>
        private ICompositeObject<ISaleContainer> GetResetCompositeObject()
        {
            var retVal = _resetComposite;
            _resetComposite = null;
            return retVal;
        }
        #endregion

        #region IEnterSalesContext Members


        public ISaleEventContainer GetSaleEventContainerById(int id, bool isReversal)
        {
            var cachedObjects = GetCacheState();
            // Cache state is captured before the delegate is built and passed to
            // InvokeContainerGet; the loaded container is then read back with GetContainerObject.
            Func<ICompositeObject<ISaleContainer>> tmp = delegate { return ContainerService.GetSaleEventContainerById(cachedObjects, id, isReversal); };
            InvokeContainerGet(tmp);
            // The as-cast yields null if the current container object is not an
            // ISaleEventContainer.
            return GetContainerObject() as ISaleEventContainer;
        }

        public ISaleEventContainer GetSaleEventContainerFromTemplateByActionId(int actionId)
        {
            var cachedObjects = GetCacheState();
            Func<ICompositeObject<ISaleContainer>> tmp = delegate { return ContainerService.GetSaleEventContainerFromTemplateByActionId(cachedObjects, actionId); };
            InvokeContainerGet(tmp);

            return GetContainerObject() as ISaleEventContainer;
        }

        public ISaleEventContainer GetCompositeObjectNewSaleEventContainer(ISaleEventResetParameters resetParameters)
        {
            // When a save with reset has left a composite, the GetResetCompositeObject method
            // itself serves as the delegate and resetParameters is not used.
            if (HasPrefetchedResetCompositeObject())
            {
                InvokeContainerGet(GetResetCompositeObject);
            }
            else
            {
                Func<ICompositeObject<ISaleContainer>> tmp =
                    delegate
                    {
                        // Here GetCacheState is called inside the delegate, so the cache state is
                        // read when the delegate runs, not when it is created.
                        return ContainerService.GetCompositeObjectNewSaleEventContainer(GetCacheState(), resetParameters);
                    };
                InvokeContainerGet(tmp);
            }

            return GetContainerObject() as ISaleEventContainer;
        }

        public ISaleQuoteContainer GetSaleQuoteContainerByid(int id, bool isTemplate, int actionId)
        {

            var cachedObjects = GetCacheState();
            Func<ICompositeObject<ISaleContainer>> tmp = delegate { return ContainerService.GetSaleQuoteContainerByid(cachedObjects, id, isTemplate, actionId); };
            InvokeContainerGet(tmp);

            return GetContainerObject() as ISaleQuoteContainer;
        }

        public ISaleQuoteContainer GetCompositeObjectNewSaleQuoteContainer(ISaleQuoteResetParameters resetParameters)
        {
            if (HasPrefetchedResetCompositeObject())
            {
                // Same one-shot reuse as for invoices: the held composite is used only if one is
                // present when this is called.
                InvokeContainerGet(GetResetCompositeObject);
            }
            else
            {
                Func<ICompositeObject<ISaleContainer>> tmp =
                    delegate
                    {
                        return ContainerService.GetCompositeObjectNewSaleQuoteContainer(GetCacheState(), resetParameters);
                    };
                InvokeContainerGet(tmp);
            }

            return GetContainerObject() as ISaleQuoteContainer;
        }

        public ISaleOrderContainer GetCompositeObjectNewSaleOrderContainer(ISaleOrderResetParameters resetParameters)
        {
            if (HasPrefetchedResetCompositeObject())
            {
                // Same one-shot reuse as for invoices and quotes; otherwise the service builds a
                // new order container from resetParameters.
                InvokeContainerGet(GetResetCompositeObject);
            }
            else
            {
                Func<ICompositeObject<ISaleContainer>> tmp =
                    delegate
                    {
                        return ContainerService.GetCompositeObjectNewSaleOrderContainer(GetCacheState(),
                            resetParameters);
                    };
                InvokeContainerGet(tmp);
            }

            return GetContainerObject() as ISaleOrderContainer;

        }

        public ISaleOrderContainer GetSaleOrderContainerById(int saleOrderId, bool isTemplate, int actionId)
        {
            var objectSetVersions = GetCacheState();
            Func<ICompositeObject<ISaleContainer>> tmp =
                delegate
                {
                    return ContainerService.GetSaleOrderContainerById(objectSetVersions, saleOrderId, isTemplate, actionId);
                };
            InvokeContainerGet(tmp);

            return GetContainerObject() as ISaleOrderContainer;
        }

        public void UpdateContext(int cardId)
        {
            // Expects a container to be loaded already; it only changes the selected card.
            ISaleContainer uiSaleContainer = GetContainerObject();
            int? previousCardId = uiSaleContainer.SelectedCardId;
            // Nothing is written when the same card is already selected; a null previous id always
            // leads to the assignment.
            if (previousCardId != null && previousCardId == cardId) return;
            uiSaleContainer.SelectedCardId = cardId;
        }

        #region GetDefaultLocation

        /// <summary>
        /// Get default location Id
        /// </summary>
        /// <returns>Id of location that is system default location</returns>
        public int? GetDefaultLocationId()
        {
            IEnumerable<ILocationLookup> locations;
            // On a cache miss, the location lookup is refreshed once and read again; if it is
            // still missing, locations stays null and the service fallback below is used.
            if (!TryGetLookupData(out locations))
            {
                RefreshLookupDataCache<ILocationLookup>();
                TryGetLookupData(out locations);
            }

            if (locations != null)
            {
                // The first location flagged IsPrimary wins; with no primary flagged, the code
                // falls through to the location service.
                var primaryLocation = locations.FirstOrDefault(x => x.IsPrimary);
                if (primaryLocation != null)
                {
                    return primaryLocation.Id;
                }
            }
            var locationService = CreateService<ILocationService>();
            // Returns null when no location service can be created.
            if (locationService == null) return null;
            return locationService.GetDefaultLocationId();
        }
        #endregion

        #region LinkDocument
        public IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document)
        {
            return ContainerService.LinkDocument(document);
        }
        #endregion

        #region UnlinkDocument
        public IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document)
        {
            return ContainerService.UnlinkDocument(document);
        }
        #endregion

        #region GetDocument
        public IDocument GetDocumentMetadata(string documentId)
        {
            return ContainerService.GetDocumentMetadata(documentId);
        }
        #endregion

        #region GetLinkedDocument
        public IConveyLinkedDocumentsContainer GetLinkedDocument(int saleId)
        {
            ISaleContainer container;
            // Loads the sale as a non-template, with action id 0 and no reversal, then attaches
            // its linked documents; any other form type throws.
            switch (SaleFormType)
            {
                case EnterSalesFormType.Quote:
                    container = GetSaleQuoteContainerByid(saleId, false, 0);
                    break;
                case EnterSalesFormType.Order:
                    container = GetSaleOrderContainerById(saleId, false,0);
                    break;
                case EnterSalesFormType.Invoice:
                    container = GetSaleEventContainerById(saleId, false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The container loaded by the switch is passed to the service, which returns the
            // linked-documents container.
            return ContainerService.AddAttachments(container);
        }
        #endregion

        #region CopyLinkedDocumentsFromOrderToInvoice
        /// <summary>
        /// Pass-through to the container service; the three UIDs identify the source order, the
        /// target invoice and the lifecycle.
        /// </summary>
        public IDocument[] CopyLinkedDocumentsFromOrderToInvoice(Guid orderUID, Guid invoiceUID, Guid lifecycleUID)
        {
            return ContainerService.CopyLinkedDocumentsFromOrderToInvoice(orderUID, invoiceUID, lifecycleUID);
        }
        #endregion
        #endregion
    }
}
