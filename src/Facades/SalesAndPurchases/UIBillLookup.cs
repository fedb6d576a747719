/*
 * Presents one row of a purchase-side lookup list, either a bill or a purchase order, and can turn
 * that row into the full UI entity on demand. The scalar properties read straight from the
 * IBillLookup, while Card loads the full card through a card service on each read.
 * GetUIEntityFromLookup uses IsOrder to choose between the purchase-order and purchase-event
 * services and caches whichever entity it builds, so later calls return the same instance.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Cards;
    using VALNEVIK.Huxley.UI.Model.Facades.Events;

    public class UIBillLookup : UIObject<IBillLookup>, IDomainObjectLookup
    {
        /// <summary>
        /// Cached full entities, one per kind; each stays null until GetUIEntityFromLookup first
        /// builds it for that kind.
        /// </summary>
        private UIPurchaseEvent domainBill;
        private IUIEntity domainOrder;

        public UIBillLookup(IBillLookup obj)
            : base(obj)
        {
        }

        #region Properties

        [BusinessEntityPropertyMapping("CardId")]
        public UICard Card
        {
            get
            {
                // A new service and a new UICard are created on every read; null is returned when
                // the context cannot supply the card service.
                var services = Context.CreateService<IIntCardService>();

                if (services == null)
                    return null;

                return BuildUIObject<ICard, UICard>(services.GetItemById(BusinessObject.CardId));
            }
        }

        public string BillNumber
        {
            get
            {
                return BusinessObject.BillNumber;
            }
        }

        public string SupplierPO
        {
            get
            {
                // SupplierPO exposes the lookup's SupplierInvoice value.
                return BusinessObject.SupplierInvoice;
            }
        }

        public string SupplierName
        {
            get
            {
                return BusinessObject.SupplierName;
            }
        }

        public int CardId
        {
            get
            {
                return BusinessObject.CardId;
            }
        }

        public decimal BillTotal
        {
            get
            {
                return BusinessObject.BillTotal;
            }
        }

        public decimal BalanceDue
        {
            get
            {
                return BusinessObject.BalanceDue;
            }
        }

        public bool IsOrder
        {
            get
            {
                return BusinessObject.IsOrder;
            }
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        #endregion

        /// <summary>
        /// Identity is the lookup's Id, the same value used to load the full entity.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }

        public IUIEntity GetUIEntityFromLookup()
        {
            if (IsOrder)
            {
                // For an order, e.g. IsOrder true with Id 42, the purchase-order service loads
                // order 42 on the first call and the cached UIPurchaseOrder is returned
                // afterwards.
                return domainOrder ?? (domainOrder = BuildUIObject<IIntPurchaseOrderService, IPurchaseOrder, UIPurchaseOrder>(BusinessObject.Id));
            }

            return domainBill ?? (domainBill = BuildUIObject<IIntPurchaseEventService, IPurchaseEvent, UIPurchaseEvent>(BusinessObject.Id));
        }
    }
}
