/*
 * Drives purchase entry: it picks an empty container by form type, loads quote, order, bill or
 * receive-items containers by id or as new documents, and saves them through the container
 * service. Each load reads the result back through GetContainerObject and converts that
 * container's business rules into UI rules for the matching facade types. A save writes the saved
 * record's ids into private fields exposed as read-only properties. When SaveWithReset is set, the
 * save also returns a composite for the next blank document; it is held in _resetComposite and
 * handed once to the next GetCompositeObjectNew call instead of a second service round trip.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using System;
using System.Collections.Generic;
using System.Linq;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class EnterPurchaseContext : UIContextBusinessContainer<IPurchaseContainer, IPurchaseContainerService>, IEnterPurchaseContext
    {
        public EnterPurchaseContext(IUICompanyFile cf) : base(cf) { }

        public EnterPurchaseContext(IUIContext context) : base(context) { }

        public bool IsATest { get; set; }

        /// <summary>
        /// Read by GetEmptyContainer, so it must hold the form's type before an empty container is
        /// built.
        /// </summary>
        public EnterPurchasesFormType FormType { get; set; }

        /// <summary>
        /// These fields are written directly by the out parameters of every save, so each holds the
        /// value from the most recent process call that returned; until then they keep their
        /// defaults of 0, null and Guid.Empty.
        /// </summary>
        private int _savedId;
        private int _savedCardId;
        private string _savedEventId;
        public Guid _savedLifecycleUid;
        private Guid _savedPurchaseUid;

        /// <summary>
        /// Composite for the next new document, returned by a save with reset. It is non-null only
        /// between that save and the next GetCompositeObjectNew call, which consumes it;
        /// ProcessWithReset also clears it before every save.
        /// </summary>
        private ICompositeObject<IPurchaseContainer> _resetComposite;

        public int SavedId
        {
            get { return _savedId; }
        }

        public int SavedCardId
        {
            get { return _savedCardId; }
        }

        public string SavedEventId
        {
            get { return _savedEventId; }
        }

        public Guid SavedLifecycleUid
        {
            get { return _savedLifecycleUid; }
        }

        public Guid SavedPurchaseUid
        {
            get { return _savedPurchaseUid; }
        }

        /// <summary>
        /// When true, saves use the service's WithReset overloads, which also prefetch the next
        /// blank document.
        /// </summary>
        public Boolean SaveWithReset { get; set; }

        /// <summary>
        /// Saves the container through the service; because the out parameters target the Saved
        /// fields, the properties reflect this save as soon as it returns.
        /// </summary>
        protected override void ExecuteProcessContainer(IPurchaseContainer container)
        {
            // ProcessWithReset clears any unused prefetched composite first, so one left over from
            // an earlier save is never handed out after this save.
            if (ProcessWithReset())
            {
                // The returned composite is kept, and the next GetCompositeObjectNew call uses it
                // in place of a fresh service request.
                _resetComposite = ContainerService.ProcessContainerWithReset(container,
                                                                             GetCacheState(),
                                                                             out _savedId,
                                                                             out _savedCardId,
                                                                             out _savedEventId,
                                                                             out _savedLifecycleUid,
                                                                             out _savedPurchaseUid);
            }
            else
            {
                // Without reset nothing is kept, so _resetComposite stays null as cleared by
                // ProcessWithReset.
                ContainerService.ProcessContainer(container,
                                                  out _savedId,
                                                  out _savedCardId,
                                                  out _savedEventId,
                                                  out _savedLifecycleUid,
                                                  out _savedPurchaseUid);
            }
        }

        /// <summary>
        /// Validating counterpart of ExecuteProcessContainer: it makes the same reset choice and
        /// writes the same out fields, but the service also reports validation results, which are
        /// appended to the caller's list whether or not the save succeeded.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IPurchaseContainer container, List<IValidationResult> validationResults)
        {
            bool success;
            IEnumerable<IValidationResult> currentValidationResults;
            if (ProcessWithReset())
            {
                _resetComposite = ContainerService.ProcessContainerWithReset(container,
                                                                             GetCacheState(),
                                                                             out currentValidationResults,
                                                                             out _savedId,
                                                                             out _savedCardId,
                                                                             out _savedEventId,
                                                                             out _savedLifecycleUid,
                                                                             out _savedPurchaseUid);
                // The reset overload reports success only through the composite, so a null
                // composite counts as failure and also leaves nothing prefetched.
                success = _resetComposite != null;
            }
            else
            {
                success = ContainerService.ProcessContainer(container,
                                                            out currentValidationResults,
                                                            out _savedId,
                                                            out _savedCardId,
                                                            out _savedEventId,
                                                            out _savedLifecycleUid,
                                                            out _savedPurchaseUid);
            }
            // Appended rather than replaced, so results already in the caller's list are kept.
            validationResults.AddRange(currentValidationResults);
            return success;
        }

        protected override IPurchaseContainer GetEmptyContainer()
        {
            // Starts as a plain PurchaseContainer so any FormType outside the four cases below
            // still gets a container; for example, FormType PurchaseBill replaces it with a
            // PurchaseBillContainer. No business rules are injected here, unlike the typed
            // loaders.
            IPurchaseContainer container = new PurchaseContainer();
            switch (FormType)
            {
                case EnterPurchasesFormType.PurchaseQuote:
                    container = new PurchaseQuoteContainer();
                    break;
                case EnterPurchasesFormType.PurchaseOrder:
                    container = new PurchaseOrderContainer();
                    break;
                case EnterPurchasesFormType.PurchaseBill:
                    container = new PurchaseBillContainer();
                    break;
                case EnterPurchasesFormType.ReceiveItems:
                    container = new ReceiveItemsContainer();
                    break;
            }
            return container;
        }

        /// <summary>
        /// Builds a new quote. If a save with reset left a prefetched composite, that composite is
        /// used and resetParameters is ignored; otherwise the service creates one from the cache
        /// state and resetParameters.
        /// </summary>
        public IPurchaseQuoteContainer GetCompositeObjectNewPurchaseQuoteContainer(IPurchaseQuoteResetParameters resetParameters)
        {
            // Read once up front and captured by the service lambda; the prefetched branch does
            // not use it.
            var cacheState = GetCacheState();
            if (HasPrefetchedResetCompositeObject())
                InvokeContainerGet(GetResetCompositeObject, false);
            else
                InvokeContainerGet(() => ContainerService.GetCompositeObjectNewPurchaseQuoteContainer(cacheState, resetParameters), false);

            // The typed container is read back from the base class after the get, not taken from
            // the lambda's result, and then receives the quote rules.
            var container = GetContainerObject() as IPurchaseQuoteContainer;
            InjectBusinessRules(container);
            return container;
        }

        /// <summary>
        /// Loads an existing quote by id; isTemplate and actionId go straight to the service, and
        /// quote rules are then injected as for a new quote.
        /// </summary>
        public IPurchaseQuoteContainer GetPurchaseQuoteContainerById(int id, bool isTemplate, int actionId)
        {
            var cacheState = GetCacheState();

            InvokeContainerGet(() => ContainerService.GetPurchaseQuoteContainerByid(cacheState, id, isTemplate, actionId), false);

            var container = GetContainerObject() as IPurchaseQuoteContainer;
            InjectBusinessRules(container);
            return container;
        }

        /// <summary>
        /// All three quote UI types are converted from the single PurchaseQuoteRules set, whereas
        /// orders and bills use separate rule sets for lines and freight lines.
        /// </summary>
        private void InjectBusinessRules(IPurchaseQuoteContainer container)
        {
            SetObjectRules(typeof(UIPurchaseQuote), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseQuote), container.PurchaseQuoteRules));
            SetObjectRules(typeof(UIPurchaseQuoteLineBase), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseQuoteLineBase), container.PurchaseQuoteRules));
            SetObjectRules(typeof(UIPurchaseQuoteFreightLine), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseQuoteFreightLine), container.PurchaseQuoteRules));
        }

        /// <summary>
        /// Converts each of the order container's four rule sets for the UI type passed alongside
        /// it: payment, line base or freight line.
        /// </summary>
        private void InjectBusinessRules(IPurchaseOrderContainer container)
        {
            SetObjectRules(typeof(UIPurchaseOrderPayment), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderPayment), container.PurchaseOrderRules));
            SetObjectRules(typeof(UIPurchaseOrderLineBase), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderLineBase), container.PurchaseOrderLineBaseRules));
            SetObjectRules(typeof(UIPurchaseOrderFreightLine), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderFreightLine), container.PurchaseOrderFreightLineRules));
            SetObjectRules(typeof(UIPurchaseOrderPayment), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderPayment), container.CashReceiptEventLineRules));
        }

        /// <summary>
        /// Same pattern for bills, using the purchase-event payment, line base and freight-line UI
        /// types and the bill container's own rule sets.
        /// </summary>
        private void InjectBusinessRules(IPurchaseBillContainer container)
        {
            SetObjectRules(typeof(UIPurchaseEventPayment), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseEventPayment), container.PurchaseEventRules));
            SetObjectRules(typeof(UIPurchaseEventLineBase), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseEventLineBase), container.PurchaseEventLineBaseRules));
            SetObjectRules(typeof(UIPurchaseEventFreightLine), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseEventFreightLine), container.PurchaseEventFreightLineRules));
            SetObjectRules(typeof(UIPurchaseEventPayment), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseEventPayment), container.CashReceiptEventRules));
        }

        /// <summary>
        /// Receive items reuse the order line and freight-line UI types, but take their rules from
        /// the receive-items container's own rule sets.
        /// </summary>
        private void InjectBusinessRules(IReceiveItemsContainer container)
        {
            SetObjectRules(typeof(UIPurchaseOrderReceiveItemEvent), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderReceiveItemEvent), container.PurchaseOrderRules));
            SetObjectRules(typeof(UIPurchaseOrderLineBase), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderLineBase), container.PurchaseOrderLineBaseRules));
            SetObjectRules(typeof(UIPurchaseOrderFreightLine), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderFreightLine), container.PurchaseOrderFreightLineRules));
            SetObjectRules(typeof(UIPurchaseOrderReceiveItemEvent), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseOrderReceiveItemEvent), container.CashReceiptEventLineRules));
        }

        /// <summary>
        /// Clears the prefetched composite and then reports whether this save should use reset.
        /// Both process methods call it first, so an unused composite never outlives the next save.
        /// </summary>
        private bool ProcessWithReset()
        {
            _resetComposite = null;
            return SaveWithReset;
        }

        /// <summary>
        /// True only between a save with reset that returned a composite and the next
        /// GetCompositeObjectNew call.
        /// </summary>
        private bool HasPrefetchedResetCompositeObject()
        {
            return _resetComposite != null;
        }

        /// <summary>
        /// Hands out the prefetched composite once by clearing the field before returning. For
        /// example, a save with reset keeps composite A; the first
        /// GetCompositeObjectNewPurchaseBillContainer call gets A, and a second call goes to the
        /// service.
        /// </summary>
        private ICompositeObject<IPurchaseContainer> GetResetCompositeObject()
        {
            var prefetchedComposite = _resetComposite;
            _resetComposite = null;
            return prefetchedComposite;
        }

        /// <summary>
        /// Same prefetch-or-fetch flow as for quotes, using order reset parameters and order rules.
        /// </summary>
        public IPurchaseOrderContainer GetCompositeObjectNewPurchaseOrderContainer(IPurchaseOrderResetParameters resetParameters)
        {
            var cacheState = GetCacheState();
            if (HasPrefetchedResetCompositeObject())
                InvokeContainerGet(GetResetCompositeObject, false);
            else
                InvokeContainerGet(() => ContainerService.GetCompositeObjectNewPurchaseOrderContainer(cacheState, resetParameters), false);

            var container = GetContainerObject() as IPurchaseOrderContainer;
            InjectBusinessRules(container);
            return container;
        }

        /// <summary>
        /// Loads an existing order by id, passing isTemplate and actionId to the service before
        /// injecting order rules.
        /// </summary>
        public IPurchaseOrderContainer GetPurchaseOrderContainerById(int id, bool isTemplate, int actionId)
        {
            var cacheState = GetCacheState();

            InvokeContainerGet(() => ContainerService.GetPurchaseOrderContainerByid(cacheState, id, isTemplate, actionId), false);

            var container = GetContainerObject() as IPurchaseOrderContainer;
            InjectBusinessRules(container);
            return container;
        }

        /// <summary>
        /// Same prefetch-or-fetch flow, using purchase-event reset parameters and bill rules.
        /// </summary>
        public IPurchaseBillContainer GetCompositeObjectNewPurchaseBillContainer(IPurchaseEventResetParameters resetParameters)
        {
            var cacheState = GetCacheState();
            if (HasPrefetchedResetCompositeObject())
                InvokeContainerGet(GetResetCompositeObject, false);
            else
                InvokeContainerGet(() => ContainerService.GetCompositeObjectNewPurchaseBillContainer(cacheState, resetParameters), false);

            var container = GetContainerObject() as IPurchaseBillContainer;
            InjectBusinessRules(container);
            return container;
        }

        /// <summary>
        /// Loads an existing bill by id; isReversal, isTemplate and actionId are passed to the
        /// service unchanged.
        /// </summary>
        public IPurchaseBillContainer GetPurchaseBillContainerById(int id, bool isReversal, bool isTemplate, int actionId)
        {
            var cacheState = GetCacheState();

            InvokeContainerGet(() => ContainerService.GetPurchaseBillContainerById(cacheState, id, isReversal, isTemplate, actionId), false);

            var container = GetContainerObject() as IPurchaseBillContainer;
            InjectBusinessRules(container);
            return container;
        }

        /// <summary>
        /// Passes the given bill container to the service and returns its linked-documents
        /// container; the stored container is neither read nor changed.
        /// </summary>
        public IConveyLinkedDocumentsContainer GetLinkedDocuments(IPurchaseBillContainer container)
        {
            return ContainerService.AddBillAttachments(container);

        }

        /// <summary>
        /// Refreshes the supplier card and its order and quote summaries on the stored container.
        /// It returns early when the same card is already selected, so selecting card 42 twice
        /// fetches card info only the first time.
        /// </summary>
        public void UpdateContainerWithSelectedCardInfo(int cardId)
        {
            IPurchaseContainer container = GetContainerObject();

            if (container.SelectedSupplier != null && container.SelectedSupplier.Id == cardId)
            {
                return;
            }

            // The card and its summaries come from one service call and are assigned together.
            IPurchasesCardInfo info = ContainerService.GetPurchasesCardInfo(cardId);
            container.SelectedSupplier = info.SelectedCard;
            container.OrderAndQuoteSummaries = info.OrderAndQuoteSummaries;
        }

        public IReceiveItemsContainer GetCompositeObjectNewReceiveItemsContainer(IReceiveItemsResetParameters resetParameters)
        {
            var cacheState = GetCacheState();
            if (HasPrefetchedResetCompositeObject())
                InvokeContainerGet(GetResetCompositeObject, false);
            else
                InvokeContainerGet(() => ContainerService.GetCompositeObjectNewReceiveItemsContainer(cacheState, resetParameters), false);

            var container = GetContainerObject() as IReceiveItemsContainer;
            InjectBusinessRules(container);
            return container;
        }

        public IReceiveItemsContainer GetReceiveItemsContainerById(int id)
        {
            var cacheState = GetCacheState();

            InvokeContainerGet(() => ContainerService.GetReceiveItemsContainerById(cacheState, id), false);

            var container = GetContainerObject() as IReceiveItemsContainer;
            InjectBusinessRules(container);
            return container;
        }

        /// <summary>
        /// Returns the primary location's id, preferring cached location lookups and falling back
        /// to the location service; null if neither yields one.
        /// </summary>
        public int? GetDefaultLocationId()
        {
            //cache the primary location to save round trips
            if (!TryGetLookupData<ILocationLookup>(out var locationLookups)) 
            {
                // On a cache miss the cache is refreshed and read again; if that read still fails,
                // locationLookups is null and the ?. below finds no primary location.
                RefreshLookupDataCache<ILocationLookup>();
                TryGetLookupData<ILocationLookup>(out locationLookups);
            }
            // If several lookups are marked primary, the first wins; if none is, the call falls
            // through to the service.
            var primaryLocation = locationLookups?.FirstOrDefault(x => x.IsPrimary);
            if (primaryLocation!=null)
                return primaryLocation.Id;
            else
            {
                //if we can't find primary location in cache, query the service
                var service = CreateService<ILocationService>(false);
                // If CreateService returns null, ?. makes the method return null instead of
                // throwing.
                return service?. GetDefaultLocationId();
            }
        }

        /// <summary>
        /// Metadata lookup, linking and unlinking go straight to the container service without
        /// touching the stored container.
        /// </summary>
        public IDocument GetDocumentMetadata(string documentId)
        {
            return ContainerService.GetDocumentMetadata(documentId);
        }

        public IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document)
        {
            // Returns the service's validation results for the link to the caller.
            return ContainerService.LinkDocument(document);
        }

        public IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document)
        {
            return ContainerService.UnlinkDocument(document);
        }
    }
}
