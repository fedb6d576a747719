using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Decorators;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities.Extensions;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Pay bill processing records the saved id, event id, discount print list and finance charge
    /// from the saved container. These reflect the last successful save.
    /// </summary>
    public class PayBillContext : UIContextBusinessContainer<IPayBillContainer, IPayBillContainerService>, IPayBillContext
    {
        #region IUIContextContainer Implementation

        public PayBillContext(IUICompanyFile companyFile) : base(companyFile) { }

        public PayBillContext(IUIContext context) : base(context) { }

        /// <summary>
        /// Get New empty Pay-Bill container
        /// </summary>
        /// <returns>Pay-Bill Container</returns>
        protected override IPayBillContainer GetEmptyContainer()
        {
            return new PayBillContainer();
        }

        #endregion

        #region IPayBillContext Implementation

        /// <summary>
        /// Gets the validation rule from server and inject to the UI validation. 
        /// </summary>
        /// <param name="container">The Pay Bill container</param>
        private void InjectBussinessRules(IPayBillContainer container)
        {
            SetObjectRules(typeof(UIPayBillEvent), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPayBillEvent), container.EventValidationRule));
        }

        /// <summary>
        /// Gets an edit container object that is populated for a given ID and Account ID
        /// </summary>
        /// <param name="id">Pay bill ID</param>
        /// <param name="accountId">Account Id</param>
        /// <returns>Pay-Bill Container</returns>
        public IPayBillContainer GetPayBillContainerObjectById(int id, int? accountId)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetPayBillContainerObjectById(cacheState, id, accountId));
            var container = GetContainerObject();
            // A null container is not returned to callers; it becomes a not-found exception so the
            // screen never binds to nothing.
            if (container != null)
            {
                InjectBussinessRules(container);
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.DbFetchDataNotFoundException);
        }

        /// <summary>
        /// Gets a new  Pay Bill container object 
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>Pay Bill Container</returns>
        public IPayBillContainer GetNewPayBillContainerObject(int? accountId)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetNewPayBillContainerObject(cacheState, accountId));

            var container = GetContainerObject();
            // A new pay bill is still fetched from the service so server defaults for the account
            // are applied; a null result is treated as not found.
            if (container != null)
            {
                InjectBussinessRules(container);
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.DbFetchDataNotFoundException);
        }
        /// <summary>
        /// Gets an edit container object that is populated for a given ID 
        /// </summary>
        /// <param name="id">Event ID</param>
        /// <returns>Pay-Bills Container</returns>
        public IPayBillContainer GetReversalContainerObjectById(int id)
        {
            var cacheState = GetCacheState();
            // A reversal is built by the service from an existing event id, and it goes through
            // the same null check and rule injection as an edit.
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id));

            var container = GetContainerObject();
            if (container != null)
            {
                InjectBussinessRules(container);
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.DbFetchDataNotFoundException);
        }

        /// <summary>
        /// Gets the Saved pay bill id.
        /// </summary>
        public int? SavedPayBillId { get; private set; }

        /// <summary>
        /// Gets the Saved pay bill event id.
        /// </summary>
        public string SavedPayBillEventId { get; private set; }

        /// <summary>
        /// Executes the delegate after validation.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="validationResults">The validation results.</param>
        /// <returns></returns>
        protected override bool ExecuteProcessContainerWithValidation(IPayBillContainer container, List<IValidationResult> validationResults)
        {
            // The discount print list is replaced with an empty list when null before the
            // container is sent to the service.
            if (container.DiscountPrintList == null)
            {
                container.DiscountPrintList = new List<IPurchaseEvent>();
            }
            IPayBillContainer savedContainer;
            IEnumerable<IValidationResult> validationResultsFromService;
            var processed = ContainerService.ProcessContainerPayBill(container, out validationResultsFromService, out savedContainer);
            validationResults.AddRange(validationResultsFromService);

            // Saved values are only copied on success, so after a failed save they still hold the
            // previous save's results.
            if (processed)
            {
                SavedPayBillId = savedContainer.PayBill.Id;
                SavedPayBillEventId = savedContainer.PayBill.EventId;
                DiscountPrintList = savedContainer.DiscountPrintList;
                FinanceCharge = savedContainer.FinanceCharge;
            }
            return processed;
        }

        /// <summary>
        /// Executes the delegate, the container will be validated.
        /// </summary>
        /// <param name="container">The container.</param>
        protected override void ExecuteProcessContainer(IPayBillContainer container)
        {
            // The same null-list guard as the validating path, so both save routes send a
            // container with a discount print list.
            if (container.DiscountPrintList == null)
            {
                container.DiscountPrintList = new List<IPurchaseEvent>();
            }

            IPayBillContainer savedContainer;
            ContainerService.ProcessContainerPayBill(container, out savedContainer);
            
            // savedContainer is used without a null check, so this path depends on the service
            // always returning a saved container.
            SavedPayBillId = savedContainer.PayBill.Id;
            SavedPayBillEventId = savedContainer.PayBill.EventId;
            DiscountPrintList = savedContainer.DiscountPrintList;
            FinanceCharge = savedContainer.FinanceCharge;
        }

        /// <summary>
        /// This is populated after a save so discounts can be printed, and it holds the previous
        /// save's list until the next one.
        /// </summary>
        public List<IPurchaseEvent> DiscountPrintList { get; set; }

        public IPurchaseEvent FinanceCharge { get; set; }
        /// <summary>
        /// Initialize BaseBusinessEventSummary
        /// </summary>
        /// <param name="includeClosedLines">Flag to indicate if we should include closed lines</param>
        /// <param name="cardId">Card Id</param>
        /// <param name="isReversal">If current object is a reversal</param>
        /// <param name="accountId">This is for pay bill to retrieve payment account.</param>
        /// <param name="ibaseBusinessEventSummary">outstandingDocuments to be bind to grid</param>
        /// <param name="outstandingAmount">outstandingAmount</param>
        /// <param name="totalAmountDue">totalAmountDue</param>
        /// <param name="lastEventIdRead">The last EventId read in this set.</param>
        public void InitBaseBusinessEventSummary(bool includeClosedLines, int cardId, bool isReversal, int accountId, out IEnumerable<IBaseBusinessEventSummary> ibaseBusinessEventSummary, out decimal outstandingAmount, out decimal totalAmountDue, out string lastEventIdRead)
        {
            // A pure pass-through to the service; accountId picks the payment account, and all out
            // values come straight from the service.
            ContainerService.InitBaseBusinessEventSummary(includeClosedLines, cardId, isReversal, accountId, out ibaseBusinessEventSummary, out outstandingAmount, out totalAmountDue, out lastEventIdRead);
        }

        /// <summary>
        /// Injects the pay bill line.
        /// </summary>
        /// <param name="includeClosedLines">if set to <c>true</c> [include closed lines].</param>
        /// <param name="cardId">The card id.</param>
        /// <param name="results">The results.</param>
        /// <param name="iPayBillToPurchaseEventLine">The i pay bill to purchase event line.</param>
        /// <param name="iPayBillToPurchaseOrderLine">The i pay bill to purchase order line.</param>
        public void InjectPayBillLine(bool includeClosedLines, int cardId, out IEnumerable<IPurchaseDiscountSummary> results, out IEnumerable<IPayBillToPurchaseEventLine> iPayBillToPurchaseEventLine, out IEnumerable<IPayBillToPurchaseOrderLine> iPayBillToPurchaseOrderLine)
        {
            // All three out lists come from one service call for the same card and closed-line
            // setting.
            ContainerService.InjectPayBillLine(includeClosedLines, cardId, out results, out iPayBillToPurchaseEventLine, out iPayBillToPurchaseOrderLine);
        }

        #endregion

        /// <summary>
        /// The result of the service call is returned unchanged; this context caches nothing from
        /// it.
        /// </summary>
        public bool AutoApplyToPurchaseDebit(int cardId, DateTime dateOccurred)
        {
            return ContainerService.AutoApplyToPurchaseDebit(cardId, dateOccurred);
        }
    }
}
