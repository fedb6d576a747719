/*
 * Loads and processes containers that apply a purchase return or settlement to a purchase, by
 * existing id, as a new container linked to a purchase, or as a reversal. Each loader fetches
 * through the container service, throws ContainerObjectIsNull when nothing comes back, and then
 * registers the container's event validation rules for UISettlePurchaseReturnEvent. Processing
 * goes through the service's ProcessContainerApplyToPurchase. When processing succeeds, the
 * discount print list and finance charge from the output container are copied onto this context,
 * so callers can read them after processing.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ApplyToPurchaseContext : UIContextBusinessContainer<IApplyToPurchaseContainer, IApplyToPurchaseContainerService>, IApplyToPurchaseContext
    {
        /// <summary>
        /// Set only by a successful process whose output has at least one discount event. Otherwise
        /// it keeps whatever value it held before.
        /// </summary>
        public List<IPurchaseEvent> DiscountPrintList { get; set; }

        /// <summary>
        /// Set only by a successful process whose output has a non-null finance charge. Otherwise
        /// it keeps its previous value.
        /// </summary>
        public IPurchaseEvent FinanceCharge { get; set; }

        public ApplyToPurchaseContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        /// <summary>
        /// Builds this context from another UI context rather than directly from a company file.
        /// </summary>
        public ApplyToPurchaseContext(IUIContext context) : base(context)
        {
        }

        protected override IApplyToPurchaseContainer GetEmptyContainer()
        {
            return new ApplyToPurchaseContainer();
        }

        /// <summary>
        /// Only the event-level rule set is converted here. It is applied to
        /// UISettlePurchaseReturnEvent.
        /// </summary>
        private void InjectBussinessRules(IApplyToPurchaseContainer container)
        {
            SetObjectRules(typeof(UISettlePurchaseReturnEvent), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UISettlePurchaseReturnEvent), container.EventValidationRule));
        }

        public IApplyToPurchaseContainer GetApplyToPurchaseContainerObjectById(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectById(cacheState, id));
            var container = GetContainerObject();
            if (container == null)
            {
                throw new HuxleyUIException(UIExceptionCode.ContainerObjectIsNull);
            }
            InjectBussinessRules(container);
            return container;
        }

        /// <summary>
        /// The linkPurchaseId names the purchase that the new container is built against. It is not
        /// the id of an existing apply-to record.
        /// </summary>
        public IApplyToPurchaseContainer GetNewApplyToPurchaseContainerObject(int linkPurchaseId)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetNewCompositeObjectById(cacheState, linkPurchaseId));
            var container = GetContainerObject();
            if (container == null)
            {
                throw new HuxleyUIException(UIExceptionCode.ContainerObjectIsNull);
            }
            InjectBussinessRules(container);
            return container;
        }

        public IApplyToPurchaseContainer GetReversalContainerObjectById(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id));
            var container = GetContainerObject();
            if (container == null)
            {
                throw new HuxleyUIException(UIExceptionCode.ContainerObjectIsNull);
            }
            InjectBussinessRules(container);
            return container;
        }

        /// <summary>
        /// A null DiscountPrintList on the input is replaced with an empty list before the service
        /// call. The service's validation results are appended to the caller's list whether or not
        /// processing succeeds. For example, if one run yields two discount events and a later
        /// successful run yields none, DiscountPrintList still holds the two from the first run,
        /// because an empty output list does not overwrite it.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IApplyToPurchaseContainer container, List<IValidationResult> validationResults)
        {
            if (container.DiscountPrintList == null)
            {
                container.DiscountPrintList = new List<IPurchaseEvent>();
            }
            IApplyToPurchaseContainer outputContainer;
            IEnumerable<IValidationResult> validationresults;
            var result = ContainerService.ProcessContainerApplyToPurchase(container, out validationresults, out outputContainer);
            validationResults.AddRange(validationresults);

            if (result)
            {
                if (outputContainer.DiscountPrintList.Count > 0)
                {
                    DiscountPrintList = outputContainer.DiscountPrintList;
                }

                if (outputContainer.FinanceCharge != null)
                {
                    FinanceCharge = outputContainer.FinanceCharge;
                }
            }

            return result;
        }
    }
}
