/*
 * Processes receive payment containers through the business container base, along one of two paths
 * chosen by IsApplyToSale. A plain receive payment records the sale events to print and the saved
 * payment ids. Apply-to-sale clears the print list and leaves the ids as they were. It also
 * decides what state is compared on load and save for the navigation warning, and marks some
 * pending changes with fixed strings.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.SalesAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.API.Base;
using VALNEVIK.Huxley.ApplicationServices.Container.SalesAU;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ReceivePaymentContext : UIContextBusinessContainer<IReceivePaymentContainer, IReceivePaymentContainerService>, IReceivePaymentContext
    {
        /// <summary>
        /// Stays null until the first process or clear. After that it holds the sale event ids from
        /// the last receive payment save, or an empty list.
        /// </summary>
        private IEnumerable<int> _listOfSaleEventToPrint;

        public ReceivePaymentContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public ReceivePaymentContext(IUIContext context) : base(context)
        {
        }

        protected override IReceivePaymentContainer GetEmptyContainer()
        {
            return new ReceivePaymentContainer();
        }

        /// <summary>
        /// Both paths clear the print list first, so a later apply-to-sale save never exposes
        /// events from an earlier receive payment.
        /// </summary>
        protected override void ExecuteProcessContainer(IReceivePaymentContainer container)
        {
            if (container.IsApplyToSale)
            {
                ClearListofSaleEventToPrintId();
                ContainerService.ProcessContainerApplyToSale(container);
            }
            else
            {
                ClearListofSaleEventToPrintId();
                IReceivePaymentContainerResult receivePaymentContainerResult;
                ContainerService.ProcessContainerRecPayment(container, out receivePaymentContainerResult);
                // Without validation, the print list and both saved ids are taken from the result
                // unconditionally.
                _listOfSaleEventToPrint = receivePaymentContainerResult.ListOfSaleEventToPrint;
                SavedReceivePaymentId = receivePaymentContainerResult.SavedReceivePaymentId;
                SavedReceivePaymentEventId = receivePaymentContainerResult.SavedReceivePaymentEventId;
            }
        }

        /// <summary>
        /// Validation messages are appended to the caller's list on both paths.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IReceivePaymentContainer container, List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> _validationResults;
            if (container.IsApplyToSale)
            {
                ClearListofSaleEventToPrintId();
                var result = ContainerService.ProcessContainerApplyToSale(container, out _validationResults);
                validationResults.AddRange(_validationResults);
                return result;
            }
            else
            {
                ClearListofSaleEventToPrintId();
                IReceivePaymentContainerResultWithValidation receivePaymentContainerResultWithValidation;
                var result = ContainerService.ProcessContainerRecPayment(container, out receivePaymentContainerResultWithValidation);
                // The print list and messages are copied even when the save fails, but the saved
                // ids below change only on success.
                _listOfSaleEventToPrint = receivePaymentContainerResultWithValidation.ListOfSaleEventToPrint;
                validationResults.AddRange(receivePaymentContainerResultWithValidation.ValidationResults);
                if (result)
                {
                    SavedReceivePaymentId = receivePaymentContainerResultWithValidation.SavedReceivePaymentId;
                    SavedReceivePaymentEventId = receivePaymentContainerResultWithValidation.SavedReceivePaymentEventId;
                }
                return result;
            }
        }

        /// <summary>
        /// Replaces the field with a new empty list rather than clearing the old one, so an earlier
        /// returned sequence is not altered.
        /// </summary>
        public void ClearListofSaleEventToPrintId()
        {
            _listOfSaleEventToPrint = new List<int>();
        }

        public string SavedReceivePaymentEventId { get; set; }

        public int? SavedReceivePaymentId { get; set; }

        /// <summary>
        /// Gives the field itself, so it reads null before any process or clear.
        /// </summary>
        public IEnumerable<int> ListOfSaleEventToPrint => _listOfSaleEventToPrint;

        /// <summary>
        /// Rebuilds a reversal container for the given id from the current cache state. It throws
        /// ContainerIsNotFound when nothing loads.
        /// </summary>
        public IReceivePaymentContainer GetReversalContainerObject(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id), force: false);
            var return1 = GetContainerObject();
            if (return1 != null) return return1;
            throw new HuxleyUIException(UIExceptionCode.ContainerIsNotFound);
        }

        /// <summary>
        /// Builds a new container for the given card from the cache state, and throws when the load
        /// yields no container.
        /// </summary>
        public IReceivePaymentContainer GetNewContainerObjectForCard(int cardId)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetNewContainerObjectForCard(cacheState, cardId), false);
            var return1 = GetContainerObject();
            if (return1 != null) return return1;
            throw new HuxleyUIException(UIExceptionCode.ContainerIsNotFound);
        }

        /// <summary>
        /// On load the state is simply the object hash of the container.
        /// </summary>
        protected override string GetContainerStateOnLoad(IReceivePaymentContainer container)
        {
            return ObjectStateHashProvider.CalculateHash(container);
        }

        /// <summary>
        /// The checks run in order, so a new receive payment takes precedence over the other
        /// markers.
        /// </summary>
        protected override string GetContainerStateOnSave(IReceivePaymentContainer container)
        {
            if (container.ReceivePayment != null && container.ReceivePayment.IsNew)
            {
                // When the receive payment is new, but the auto apply option is on, we still want to show the
                // "go back" warning, but this method detected it was not different to the save container.
                // We set a constant value to ensure it returns a different hash, and the 'go back' warning
                // shows. This fixes bug ARP-3760
                return "ReceivePayment.IsNew"; 
            }
            if (container.SettleSaleReturnEventList != null && container.SettleSaleReturnEventList.Any())
            {
                // Continue to show the navigation warning if this is present
                return "SettleSaleReturnEventList.RequiresUpdate";
            }
            if (container.SaleDiscount != null && container.SaleDiscount.Any())
            {
                // Continue to show the navigation warning if this is present
                return "SaleDiscount.RequiresUpdate";
            }
            if (container.financeCharge != null)
            {
                // Continue to show the navigation warning if new FC was generated
                return "financeCharge.RequiresUpdate";
            }

            // Only when no pending-change marker applies is the container hashed, the same way as
            // on load.
            return ObjectStateHashProvider.CalculateHash(container);
        }
    }
}
