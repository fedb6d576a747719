/*
 * Processes receive money containers through the business container base, either plainly or "with
 * reset". The reset path asks the service for a composite object to use for the next new entry.
 * That composite is kept in a field and used once by GetNewContainerObject(resetParameters) in
 * place of a service call. After every process the new id and event id are kept for callers. Each
 * getter loads through the base and throws ContainerIsNotFound when no container results.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.SalesAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.ValueObjects.SalesAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.API.Base;
using VALNEVIK.Huxley.ApplicationServices.Container.SalesAU;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ReceiveMoneyContext : UIContextBusinessContainer<IReceiveMoneyContainer, IReceiveMoneyContainerService>, IReceiveMoneyContext
    {
        /// <summary>
        /// Holds the composite from the last reset save until one new-container request uses it.
        /// ProcessWithReset clears it before every save, so a stale one is never carried over.
        /// </summary>
        private ICompositeObject<IReceiveMoneyContainer> _resetComposite;

        public ReceiveMoneyContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public ReceiveMoneyContext(IUIContext context) : base(context)
        {
        }

        protected override IReceiveMoneyContainer GetEmptyContainer()
        {
            return new ReceiveMoneyContainer();
        }

        /// <summary>
        /// Set after every process from the service's out value, so it may be null and always
        /// reflects the latest save.
        /// </summary>
        public int? UpdatedId { get; private set; }

        public string SavedEventId { get; private set; }

        /// <summary>
        /// Chooses the reset path for the next process call; it stays set until a caller changes
        /// it.
        /// </summary>
        public bool SaveWithReset { get; set; }

        protected override void ExecuteProcessContainer(IReceiveMoneyContainer container)
        {
            int? updatedId;
            string savedEventId;
            // Clears any kept composite first, then follows the flag. With the flag off, the field
            // stays null after the save.
            if (ProcessWithReset())
            {
                _resetComposite = ContainerService.ProcessContainerWithReset(container, GetCacheState(), out updatedId, out savedEventId);
            }
            else
            {
                ContainerService.ProcessContainer(container, out updatedId, out savedEventId);
            }
            UpdatedId = updatedId;
            SavedEventId = savedEventId;
        }

        /// <summary>
        /// The validation messages from the service are appended to the caller's list, not put in
        /// its place.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IReceiveMoneyContainer container, List<IValidationResult> validationResults)
        {
            bool result;
            IEnumerable<IValidationResult> iValidationResult;
            int? updatedId;
            string savedEventId;
            if (ProcessWithReset())
            {
                _resetComposite = ContainerService.ProcessContainerWithReset(container,
                    GetCacheState(), out iValidationResult, out updatedId, out savedEventId);
                // On the reset path, success is judged only by whether the service returned a
                // composite.
                result = _resetComposite != null;
            }
            else
            {
                result = ContainerService.ProcessContainer(container,
                     out iValidationResult, out updatedId, out savedEventId);
            }            
            UpdatedId = updatedId;
            SavedEventId = savedEventId;
            validationResults.AddRange(iValidationResult);
            return result;
        }

        /// <summary>
        /// The cache state is read before the lambda is built, and the service rebuilds a reversal
        /// container for the given id from it.
        /// </summary>
        public IReceiveMoneyContainer GetReversalContainerObject(int id)
        {
            IEnumerable<IObjectSetVersion> cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id), force: false);
            var return1 = GetContainerObject();
            if (return1 != null) return return1;
            throw new HuxleyUIException(UIExceptionCode.ContainerIsNotFound);
        }

        /// <summary>
        /// Here GetCacheState sits inside the lambda, so it is read only when the delegate runs.
        /// </summary>
        public IReceiveMoneyContainer GetContainerObjectByActionId(int id)
        {
            InvokeContainerGet(() => ContainerService.GetCompositeObjectFromByActionId(GetCacheState(), id), force: false);
            var return1 = GetContainerObject();
            if (return1 != null) return return1;
            throw new HuxleyUIException(UIExceptionCode.ContainerIsNotFound);
        }

        public IReceiveMoneyContainer GetNewContainerObject(int? accountId)
        {
            // With no account id given, the id stored in the session under the selected account
            // key is used. A call with null therefore falls back to the previously selected
            // account.
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(GetCacheState(), accountId.HasValue ? accountId : SessionStore.GetInt(StoreKeys.ReceiveMoneyContainerSelectedAccountId)), force: false);
            var return1 = GetContainerObject();
            if (return1 != null) return return1;
            throw new HuxleyUIException(UIExceptionCode.ContainerIsNotFound);
        }

        /// <summary>
        /// If a reset save left a composite, it is used and resetParameters is ignored. Otherwise
        /// the service builds the new container from the cache state and the parameters.
        /// </summary>
        public IReceiveMoneyContainer GetNewContainerObject(IReceiveMoneyResetParameters resetParameters)
        {
            var objectSetVersions = GetCacheState();
            if (HasPrefetchedResetCompositeObject())
            {
                InvokeContainerGet(GetResetCompositeObject, false);
            }
            else
            {
                InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(objectSetVersions, resetParameters), false);    
            }
            
            var return1 = GetContainerObject();
            if (return1 != null) return return1;
            throw new HuxleyUIException(UIExceptionCode.ContainerIsNotFound);
        }

        /// <summary>
        /// This has a side effect: it always drops the kept composite before reporting the flag.
        /// </summary>
        private bool ProcessWithReset()
        {
            _resetComposite = null;
            return SaveWithReset;
        }

        private bool HasPrefetchedResetCompositeObject()
        {
            return _resetComposite != null;
        }

        /// <summary>
        /// Hands the composite over and clears the field, so it can be used only once.
        /// </summary>
        private ICompositeObject<IReceiveMoneyContainer> GetResetCompositeObject()
        {
            var composite = _resetComposite;
            _resetComposite = null;
            return composite;
        }
    }
}
