/*
 * Context for recurring transaction schedules that serves one container class per transaction
 * kind. Setting EntityType to a UI entity type picks a RecurringTransactionContainerType. That
 * choice decides which template container GetEmptyContainer builds and which kind the service is
 * asked for when loading by id or creating a new container. EntityType must therefore be set
 * before any container is requested; until then ContainerType keeps its default value.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Events;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class RecurringTransactionScheduleContext : UIContextBusinessContainer<IRecurringTransactionScheduleContainerBase, IRecurringTransactionScheduleContainerService>
    {
        /// <summary>
        /// Backing field for EntityType, changed only through its setter, which also updates
        /// ContainerType.
        /// </summary>
        private Type _entityType;
        public RecurringTransactionScheduleContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public Type EntityType
        {
            get { return _entityType;}
            // Each branch tests exact type equality, so a subclass of a listed type matches no
            // branch. A type that matches nothing leaves ContainerType as it was; for example,
            // setting UISaleQuote and then an unlisted type keeps SaleQuote. Setting null throws,
            // because Equals is called on the new value.
            set
            {
                _entityType = value;

                if (EntityType.Equals(typeof(UITransferMoney)))
                {
                    ContainerType = RecurringTransactionContainerType.TransferMoney;
                }
                else if (EntityType.Equals(typeof(UISaleEvent)))
                {
                    ContainerType = RecurringTransactionContainerType.SaleEvent;
                }
                else if (EntityType.Equals(typeof(UISaleQuote)))
                {
                    ContainerType = RecurringTransactionContainerType.SaleQuote;
                }
                else if (EntityType.Equals(typeof(UISaleOrder)))
                {
                    ContainerType = RecurringTransactionContainerType.SaleOrder;
                }
                else if (EntityType.Equals(typeof(UIGeneralAccountingEvent)))
                {
                    ContainerType = RecurringTransactionContainerType.GeneralAccountingEvent;
                }
                else if (EntityType.Equals(typeof(UICashPaymentEvent)))
                {
                    ContainerType = RecurringTransactionContainerType.CashPaymentEvent;
                }
                else if (EntityType.Equals(typeof(UICashReceiptEvent)))
                {
                    ContainerType = RecurringTransactionContainerType.CashReceiptEvent;
                }
                else if (EntityType.Equals(typeof(UIPurchaseOrder)))
                {
                    ContainerType = RecurringTransactionContainerType.PurchaseOrder;
                }
                else if (EntityType.Equals(typeof(UIPurchaseQuote)))
                {
                    ContainerType = RecurringTransactionContainerType.PurchaseQuote;
                }
                else if (EntityType.Equals(typeof(UIPurchaseEvent)))
                {
                    // UIPurchaseEvent is the one entity whose container kind has a different name,
                    // PurchaseBill.
                    ContainerType = RecurringTransactionContainerType.PurchaseBill;
                }
            }
        }

        /// <summary>
        /// Set only by the EntityType setter, and read by the empty-container factory and both
        /// service fetches.
        /// </summary>
        public RecurringTransactionContainerType ContainerType { get; private set; }

        protected override IRecurringTransactionScheduleContainerBase GetEmptyContainer()
        {
            // Each of the ten listed kinds gets its matching template container, and any other
            // value falls back to the base class's empty container.
            switch (ContainerType)
            {
                case RecurringTransactionContainerType.TransferMoney:
                    return new TransferMoneyTemplateContainer();
                case RecurringTransactionContainerType.SaleEvent:
                    return new SaleEventTemplateContainer();
                case RecurringTransactionContainerType.SaleQuote:
                    return new SaleQuoteTemplateContainer();
                case RecurringTransactionContainerType.SaleOrder:
                    return new SaleOrderTemplateContainer();
                case RecurringTransactionContainerType.GeneralAccountingEvent:
                    return new GeneralAccountingEventTemplateContainer();
                case RecurringTransactionContainerType.CashPaymentEvent:
                    return new CashPaymentTemplateContainer();
                case RecurringTransactionContainerType.CashReceiptEvent:
                    return new CashReceiptTemplateContainer();
                case RecurringTransactionContainerType.PurchaseOrder:
                    return new PurchaseOrderTemplateContainer();
                case RecurringTransactionContainerType.PurchaseQuote:
                    return new PurchaseQuoteTemplateContainer();
                case RecurringTransactionContainerType.PurchaseBill:
                    return new PurchaseBillTemplateContainer();
                default:
                    return base.GetEmptyContainer();
            }
        }

        /// <summary>
        /// Captures the cache state, asks the service for the container of the current
        /// ContainerType with this id, then returns what the base holds. Unlike other fetches in
        /// these contexts, there is no null check here.
        /// </summary>
        public IRecurringTransactionScheduleContainerBase GetContainerObject(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => this.ContainerService.GetCompositeObjectById(cacheState, id, ContainerType));

            return this.GetContainerObject();
        }

        /// <summary>
        /// Same pattern as the id lookup, but asks the service for a new container of the current
        /// kind.
        /// </summary>
        public IRecurringTransactionScheduleContainerBase GetNewContainerObject()
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => this.ContainerService.GetCompositeObjectNewContainer(cacheState, ContainerType));
            
            return this.GetContainerObject();
        }
    }
}
