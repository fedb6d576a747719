/*
 * Line collection for receiving items on a purchase order. It maps each business line type to a UI
 * line class, routing item lines to receive-event lines. It excludes freight lines from the list.
 * It passes the parent order to lines both when the parent is injected and on every later insert.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.OrderQuote;
using VALNEVIK.Huxley.UI.Framework.ModelDecorators;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Implements an UIPurchaseOrderLineList suitabile for use w/ Receive Items Event operations.
    /// </summary>
    public class UIPurchaseOrderReceiveItemEventLineList : UIPurchaseOrderLineList
    {
        /// <summary>
        /// Null until InjectParentUIOrder is called; inserts made before then get no parent.
        /// </summary>
        private UIPurchaseOrderReceiveItemEvent _parent;

        public UIPurchaseOrderReceiveItemEventLineList()
        {
        }

        public UIPurchaseOrderReceiveItemEventLineList(IList<IPurchaseOrderLineBase> list) : base(list)
        {
        }

        /// <summary>
        /// Covers lines already present; the stored parent handles lines added afterwards through
        /// InsertItem.
        /// </summary>
        internal void InjectParentUIOrder(UIPurchaseOrderReceiveItemEvent parent)
        {
            this.ForEach(x => x.InjectParentUIOrder(parent));
            _parent = parent;
        }

        protected override IPurchaseOrderLineBase GetNewBusinessObject()
        {
            return Context.CreateService<IPurchaseOrderService>().GetNewItemLine();
        }

        protected override void InsertItem(int index, UIPurchaseOrderLineBase item)
        {
            // A null item is dropped silently rather than inserted.
            if (item != null)
            {
                base.InsertItem(index, item);
                if (_parent != null)
                {
                    item.InjectParentUIOrder(_parent);
                }
            }
        }

        protected override void RemoveItem(int index)
        {
            var line = this[index].BusinessObject;
            base.RemoveItem(index);
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Per-item change notifications are suppressed. Only structural changes such as add,
            // remove or reset reach listeners.
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                base.OnListChanged(e);
            }
        }

        protected override System.Type GetNewUIObjectType(IPurchaseOrderLineBase businessObject)
        {
            // Checks run in this order, so a business object implementing several line interfaces
            // gets the first match.
            if (businessObject is IPurchaseOrderHeaderLine)
            {
                return typeof(UIPurchaseOrderHeaderLine);
            }

            if (businessObject is IPurchaseOrderSubTotalLine)
            {
                return typeof(UIPurchaseOrderSubTotalLine);
            }

            if (businessObject is IPurchaseOrderFreightLine)
            {
                return typeof(UIPurchaseOrderFreightLine);
            }

            if (businessObject is IPurchaseOrderItemLine)
            {
                // Item lines become receive-event lines, which track the units received in this
                // event.
                return typeof(UIPurchaseOrderReceiveItemEventLine);
            }

            if (businessObject is IPurchaseOrderLine || businessObject is IPurchaseOrderMiscellaneousLine || businessObject is IPurchaseOrderProfessionalLine)
            {
                return typeof(UIPurchaseOrderLine);
            }

            if (businessObject is IPurchaseOrderFinancialLine)
            {
                return typeof(UIPurchaseOrderFinancialLine);
            }

            // Types not matched here fall back to the base mapping.
            return base.GetNewUIObjectType(businessObject);
        }

        protected override bool AllowedToIncludeInList(UIPurchaseOrderLineBase uiObject)
        {
            // Freight lines are always excluded; other lines follow the base rule.
            return !(uiObject is UIPurchaseOrderFreightLine) ? base.AllowedToIncludeInList(uiObject) : false;
        }
    }
}
