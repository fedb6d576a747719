/*
 * Connects the transfer-money container service to the shared UI context base. It keeps the two
 * identifiers the service reports after a save in SavedTransferMoneyId and
 * SavedTransferMoneyEventId. Both processing overrides get a result object from the service
 * through an out parameter and copy those identifiers from it. Loaders pass a service call to
 * InvokeContainerGet and throw an ObjectIsNull UI exception when GetContainerObject yields null.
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

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context class for the TransferMoneyEvent container.
    /// <remarks>This class was generated from the context template.</remarks>
    /// </summary>
      public class TransferMoneyEventContext : UIContextBusinessContainer<ITransferMoneyEventContainer, ITransferMoneyEventContainerService>, ITransferMoneyEventContext
    {
        /// <summary>
        /// Constructor that initializes a new instance from type <see cref="T:TransferMoneyEventContext" />.
        /// </summary>
        /// <param name="cf"></param>
        public TransferMoneyEventContext(IUICompanyFile cf) : base(cf) {}

        /// <summary>
        /// Set from the service result after processing. The plain path copies it on every call;
        /// the validating path copies it only on success.
        /// </summary>
        public int? SavedTransferMoneyId { get; set; }

        public string SavedTransferMoneyEventId { get; set; }

        /// <summary>
        /// Gets a new instance of type <see cref="T:ITransferMoneyEventContainer" /> that does not contain any state.
        /// </summary>
        /// <returns></returns>
        protected override ITransferMoneyEventContainer GetEmptyContainer()
        {
            return new TransferMoneyEventContainer();
        }

        protected override void ExecuteProcessContainer(ITransferMoneyEventContainer container)
        {
            ITransferMoneyEventContainerResult result;
            ContainerService.ProcessContainerTransferMoney(container, out result);

            // Both identifiers are copied from the result with no success check, since this path
            // returns no status.
            SavedTransferMoneyId = result.SavedTransferMoneyId;
            SavedTransferMoneyEventId = result.SavedTransferMoneyEventId;
        }

        protected override bool ExecuteProcessContainerWithValidation(ITransferMoneyEventContainer container, List<IValidationResult> validationResults)
        {
            ITransferMoneyEventContainerResultWithValidation result;
            // Calls the overload whose out result also carries validation results. Those results
            // are appended to the caller's list whatever the outcome.
            var success = ContainerService.ProcessContainerTransferMoney(container, out result);

            validationResults.AddRange(result.ValidationResults);
            // On failure the saved identifiers keep their earlier values, so a failed attempt does
            // not clear the ids from a previous successful save.
            if (success)
            {
                SavedTransferMoneyId = result.SavedTransferMoneyId;
                SavedTransferMoneyEventId = result.SavedTransferMoneyEventId;
            }
            
            return success;
        }
        
        /// <summary>
        /// Gets a composite object from the <see cref="ITransferMoneyEventContainer" /> object.
        /// </summary>
        /// <returns></returns>
        public ITransferMoneyEventContainer GetReversalContainerObject(int id)
        {
            // Reads the cache state once before the delegate is built, while the action-id loader
            // reads it inside the delegate.
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id));
            var container = GetContainerObject();
            if (container != null) return container;

            throw new Framework.Exception.HuxleyUIException(UIExceptionCode.ObjectIsNull);
        }

        /// <summary>
        /// Follows the same null-to-exception rule as the reversal loader, but looks the container
        /// up by action id.
        /// </summary>
        public ITransferMoneyEventContainer GetContainerObjectByActionId(int id)
        {
            InvokeContainerGet(() => ContainerService.GetCompositeObjectFromByActionId(GetCacheState(), id));
            var container = GetContainerObject();

            if (container != null) return container;

            throw new Framework.Exception.HuxleyUIException(UIExceptionCode.ObjectIsNull);
        }
    }
}
