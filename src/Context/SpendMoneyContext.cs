namespace VALNEVIK.Huxley.UI.Model.Context
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Enums;
    using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.ApplicationServices.Core;
    using VALNEVIK.Huxley.Library.API.Account;
    using VALNEVIK.Huxley.UI.API;
    using VALNEVIK.Huxley.UI.API.AccountSecurity;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.Exception;
    using VALNEVIK.Huxley.UI.Model.Context.Base;
    using VALNEVIK.Huxley.UI.Resources;
    using VALNEVIK.Huxley.UI.Resources.Keys.Validation;

    /// <summary>
    /// Handles the processing of Spend Money.
    /// </summary>
    public class SpendMoneyContext : UIContextBusinessContainer<ISpendMoneyContainer, ISpendMoneyContainerService>, ISpendMoneyContext
    {
        private ICompositeObject<ISpendMoneyContainer> _resetComposite;
        private Guid _savedLifecycleUid;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpendMoneyContext"/> class.
        /// </summary>
        /// <param name="companyFile">The company file.</param>
        public SpendMoneyContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        /// <summary>
        /// Gets the empty container object.
        /// </summary>
        /// <returns>
        /// An empty container object.
        /// </returns>
        protected override ISpendMoneyContainer GetEmptyContainer()
        {
            return new SpendMoneyContainer();
        }               

        public Guid? UpdatedUid { get; private set; }

        public int? UpdatedId { get; private set; }

        /// <summary>
        /// Gets the saved event id when saving new Spend Money.
        /// The string is an id which has not much meaning to end users,
        /// and should not be displayed to the end users.   
        /// This string can be used for debugging/support purpose. 
        /// </summary>
        public string SavedEventId { get; private set; }

        /// <summary>
        /// Gets the saved lifecycle uid when saving new Spend Money.
        /// </summary>
        public Guid SavedLifecycleUid
        {
            get { return _savedLifecycleUid; }
        }

        /// <summary>
        /// Executes the process on the specified container.
        /// </summary>
        /// <param name="container">The container to process.</param>
        protected override void ExecuteProcessContainer(ISpendMoneyContainer container)
        {
            this.ExecuteProcess(container);
        }

        /// <summary>
        /// Executes the process on the specified container and returns validation.
        /// </summary>
        /// <param name="container">The container to process.</param>
        /// <param name="validationResults">The validation results.</param>
        /// <returns>true if no validation results; otherwise, false.</returns>
        protected override bool ExecuteProcessContainerWithValidation(ISpendMoneyContainer container, List<IValidationResult> validationResults)
        {
            return this.ExecuteProcess(container, validationResults);
        }

        /// <summary>
        /// Read on each process call to choose between a plain save and a save that also prepares
        /// the next payment.
        /// </summary>
        public bool SaveWithReset { get; set; }

        /// <summary>
        /// With SaveWithReset off, the service saves only; with it on, it saves and also returns
        /// the composite for the next blank payment. Passing validationResults selects the
        /// overloads that report validation instead of the ones without an out list.
        /// </summary>
        private bool ExecuteProcess(ISpendMoneyContainer container, List<IValidationResult> validationResults = null)
        {
            var validations = Enumerable.Empty<IValidationResult>();
            int? id = null;
            string eventId = null;
            Guid? uid = null;
            bool processed;
            if (!SaveWithReset)
            {
                if (validationResults != null)
                {
                    processed = ContainerService.ProcessContainer(container, out validations, out id, out eventId, out uid, out _savedLifecycleUid);
                }
                else
                {
                    ContainerService.ProcessContainer(container, out id, out eventId, out uid, out _savedLifecycleUid);
                    // The overload without validation returns nothing, so success is assumed here
                    // once the call returns.
                    processed = true;
                }
            }
            else
            {
                var cacheState = GetCacheState();
                // The account of the payment being saved is passed, so the next blank payment is
                // prepared for the same account.
                var accId = container.CashPaymentEvent.AccountId;
                var resetComposite = validationResults != null
                                         ? ContainerService.ProcessContainerWithReset(container, cacheState, accId, out validations, out id, out eventId, out uid, out _savedLifecycleUid)
                                         : ContainerService.ProcessContainerWithReset(container, cacheState, accId, out id, out eventId, out uid, out _savedLifecycleUid);

                // A null composite from the reset save counts as not processed, and the previous
                // reset composite is then kept rather than cleared.
                processed = resetComposite != null;

                if (processed)
                {
                    // This is stored so the next GetNewContainerObject call serves it instead of
                    // asking the service for a new container.
                    _resetComposite = resetComposite;
                }
            }           

            // These are set after every process call, including a failed one, so they always
            // reflect the latest attempt. That can mean nulls.
            UpdatedUid = uid;
            UpdatedId = id;
            SavedEventId = eventId;
            // The validations start empty, so paths without validation add nothing. The caller's
            // list is appended to, never replaced.
            if (validationResults != null)
            {
                validationResults.AddRange(validations);
            }

            return processed;
        }

        /// <summary>
        /// Gets the reversal container object.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>A container object.</returns>
        public ISpendMoneyContainer GetReversalContainerObject(int id)
        {         
            // The cast fails at run time if the container service does not also implement the
            // business event service.
            this.InvokeContainerGet(() => ((IObjectContainerBusinessEventService<ISpendMoneyContainer>)ContainerService).GetReversalCompositeObjectById(this.GetCacheState(), id));
            var container = this.GetContainerObject();           
            if (container != null)
            {
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.ObjectNotFound);
        }


        /// <summary>
        /// Gets the container object by the action id which was recorded at the point of the last CashPayment creation.
        /// </summary>
        /// <param name="actionId">The action id which was recorded at the point of the last CashPayment creation.</param>
        /// <returns>
        /// A container object.
        /// </returns>
        public ISpendMoneyContainer GetContainerObjectByActionId(int actionId)
        {
            // The session's current account id is passed in with the action id.
            this.InvokeContainerGet(() => ContainerService.GetCompositeObjectFromByActionId(GetCacheState(), actionId, SessionStore.GetInt(StoreKeys.AccountId)));
            var container = this.GetContainerObject();
            if (container != null)
            {
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.ObjectNotFound);
        }

        /// <summary>
        /// Gets the container object by the id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// A container object.
        /// </returns>
        public ISpendMoneyContainer GetContainerObjectById(int id)
        {
            // The cast fails at run time if the container service does not implement the business
            // service.
            this.InvokeContainerGet(() => ((IObjectContainerBusinessService<ISpendMoneyContainer>)this.ContainerService).GetCompositeObjectById(this.GetCacheState(), id));
            var container = this.GetContainerObject();
            if (container != null)
            {
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.ObjectNotFound);
        }

        /// <summary>
        /// Gets the SpendMoneyContainer by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// A SpendMoneyContainer.
        /// </returns>
        public ISpendMoneyContainer GetSpendMoneyContainerById(int id)
        {
            // Unlike the other getters, this one returns null rather than throwing when nothing is
            // found.
            var objectSetVersions = this.GetCacheState();
            this.InvokeContainerGet(() => ContainerService.GetSpendMoneyContainerById(objectSetVersions, id));
            return this.GetContainerObject();
        }

        /// <summary>
        /// Gets the linked documents.
        /// </summary>
        /// <param name="container">The Spend Money container.</param>
        /// <returns>Linked documents for the source entity.</returns>
        public IConveyLinkedDocumentsContainer GetLinkedDocuments(ISpendMoneyContainer container)
        {
            // Null-conditional access lets a null container or null payment event pass nulls to
            // the service instead of throwing.
            return ContainerService.GetLinkedDocuments(container?.CashPaymentEvent?.Id, container?.CashPaymentEvent?.UID, container?.CashPaymentEvent?.LifecycleUID);
        }

        /// <summary>
        /// Read only by GetResetCacheState, and cleared after each GetNewContainerObject.
        /// </summary>
        public bool IgnoreExtraCardInfoChanges { get; set; }

        /// <summary>
        /// Gets the cache state;
        /// </summary>
        private IEnumerable<IObjectSetVersion> GetResetCacheState()
        {
            var cacheState = GetCacheState().ToList();
            if (!IgnoreExtraCardInfoChanges)
            {
                return cacheState;
            }

            // SingleOrDefault throws if the cache state holds more than one set of a type, so each
            // set type is expected at most once.
            var extraCardInfoSet = cacheState.SingleOrDefault(a => a.SetType == SetType.ExtraCardInfo);
            if (extraCardInfoSet != null)
            {
                cacheState.Remove(extraCardInfoSet);
                // Replacing the set's version with the maximum values stops the service from
                // treating extra card info as changed when the blank payment is prepared. This is
                // done only when IgnoreExtraCardInfoChanges is set.
                cacheState.Add(new ObjectSetVersion(SetType.ExtraCardInfo, ulong.MaxValue, int.MaxValue, 0)); //Need to ignore the extra card info found if nothing changed
            }

            var invoiceTaxCodeSet = cacheState.SingleOrDefault(a => a.SetType == SetType.InvoiceTaxCode);
            if (invoiceTaxCodeSet == null)
            {
                return cacheState;
            }

            cacheState.Remove(invoiceTaxCodeSet);
            cacheState.Add(new ObjectSetVersion(SetType.InvoiceTaxCode, ulong.MaxValue, int.MaxValue, 0));

            return cacheState;
        }

        public ISpendMoneyContainer GetNewContainerObject(int? accountId)
        {
            // With no pending reset composite, a new container is fetched for the given account,
            // falling back to the session's account when accountId is null.
            if (_resetComposite == null)
            {
                var cacheState = GetResetCacheState();
                InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(cacheState, accountId ?? SessionStore.GetInt(StoreKeys.AccountId)));
            }
            else
            {
                // A pending reset composite is used only once and cleared at once, so a second
                // call goes back to the service.
                InvokeContainerGet(() => _resetComposite);
                _resetComposite = null;
            }

            var container = this.GetContainerObject();
            // The flag is cleared on every call, even when no container comes back and the method
            // throws. Callers must set it again before each reset if they want card info changes
            // ignored.
            IgnoreExtraCardInfoChanges = false;
            if (container != null)
            {
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.ObjectNotFound);
        }

        /// <summary>
        /// Gets the new container object by spend money helper.
        /// </summary>
        /// <param name="spendMoneyHelper"> The SpendMoneyHelper for a Joining-enabled new container.</param>
        /// <returns>
        /// A new container object.
        /// </returns>
        public ISpendMoneyContainer GetNewContainerObjectBySpendMoneyHelper(ISpendMoneyHelperObject spendMoneyHelper)
        {
            this.InvokeContainerGet(() => ContainerService.GetNewContainerObjectBySpendMoneyHelper(this.GetCacheState(), spendMoneyHelper));
            var container = this.GetContainerObject();
            if (container != null)
            {
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.ObjectNotFound);
        }

        /// <summary>
        /// Gets the number of spend moneys that use the supplied
        /// SpendMoneyUID.
        /// </summary>
        /// <param name="uid">The spend money UID.</param>
        /// <returns>
        /// A dictionary of ints representing the number of sibling allocations.
        /// </returns>
        public Dictionary<string, int> GetCount(string uid)
        {
            // The property name is a fixed key, and the single uid is wrapped in a one-item list.
            return ContainerService.GetCount("SpendMoneyUID", new List<string> { uid });
        }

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
