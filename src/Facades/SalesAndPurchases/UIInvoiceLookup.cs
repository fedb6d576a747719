/*
 * Presents one row of a sales-side lookup list, either an invoice or a sale order, and can open
 * the full entity on demand. The scalar properties pass straight through from the IInvoiceLookup.
 * Card is built as a UICardLookup from CardId instead of loading the full card.
 * GetUIEntityFromLookup reads IsOrder to pick the sale-order or sale-event service and caches the
 * result per kind.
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

    public class UIInvoiceLookup : UIObject<IInvoiceLookup>, IDomainObjectLookup
    {
        /// <summary>
        /// Separate caches per kind because IsOrder decides which entity type is built; each stays
        /// null until first needed.
        /// </summary>
        private UISaleEvent domainInvoice;
        private UISaleOrder domainOrder;

        public UIInvoiceLookup(IInvoiceLookup obj)
            : base(obj)
        {
        }

        [BusinessEntityPropertyMapping("CardId")]
        public UICardLookup Card
        {
            get
            {
                // Returns a lookup-level card built from CardId on each read rather than a full
                // UICard.
                return BuildLookup<UICardLookup, ICardLookup>(BusinessObject.CardId);
            }
        }

        public string InvoiceNumber
        {
            get
            {
                return BusinessObject.InvoiceNumber;
            }
        }

        public string CustomerPO
        {
            get
            {
                return BusinessObject.CustomerPO;
            }
        }

        public string CustomerName
        {
            get
            {
                return BusinessObject.CustomerName;
            }
        }

        public int CardId
        {
            get
            {
                return BusinessObject.CardId;
            }
        }

        public decimal InvoiceTotal
        {
            get
            {
                return BusinessObject.InvoiceTotal;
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

        public override int? GetIdentity()
        {
            return Id;
        }

        public IUIEntity GetUIEntityFromLookup()
        {
            // For an order, e.g. IsOrder true with Id 42, the sale-order service loads order 42
            // and later calls reuse the cached UISaleOrder; otherwise the sale-event service loads
            // invoice 42 into its own cache.
            if (IsOrder)
            {
                return domainOrder ?? (domainOrder = BuildUIObject<IIntSaleOrderService, ISaleOrder, UISaleOrder>(BusinessObject.Id));
            }
            
            return domainInvoice ?? (domainInvoice = BuildUIObject<IIntSaleEventService, ISaleEvent, UISaleEvent>(BusinessObject.Id));
        }
    }
}
