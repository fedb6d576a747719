/*
 * Builds and caches the purchase order's UI lines for receiving items. Item lines become
 * receive-event lines. Lines already partly received get their received counts. Receive-event
 * lines passed in by the caller are attached to the item lines in order before each item line
 * recalculates its amount.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.AccountRight;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelDecorators;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Implements an update for a PurchaseOrder which is used
    /// to create Receive Item Events.
    /// </summary>
    public class UIPurchaseOrderReceiveItemEvent : UIPurchaseOrderPayment
    {
        public UIPurchaseOrderReceiveItemEvent(IPurchaseOrder purchaseOrder): base(purchaseOrder)
        {
        }

        public void GeneratePurchaseOrderLines(List<IReceiveItemEventLine> newReceiveItemEventLines = null)
        {
            // The list type chooses the UI class for each business line, turning item lines into
            // receive-event lines.
            _lines = this.BuildUIObject<IPurchaseOrderLineBase, UIPurchaseOrderReceiveItemEventLineList>(BusinessObject.Lines);
            // Gives the parent to existing lines now and to lines inserted later.
            _lines.InjectParentUIOrder(this);

            // An exchange rate of 1 is used when the order has none.
            _lines.OfType<UIPurchaseOrderFinancialLine>().ForEach(x => x.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, x.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1)));

            _lines.LayoutType = EnterPurchasesLayoutType;

            // Each call builds a new list and subscribes to it.
            _lines.ListChanged += _lines_ListChanged;

            var receivedItemLines = GetReceivedItemLines();

            if (receivedItemLines != null)
            {
                _hasReceivedSomeItem = true;
                // Runs only when earlier receipts exist, so that item lines show what was already
                // received.
                _lines.OfType<UIPurchaseOrderItemLine>().ForEach(x => x.SetupItemsReceived(receivedItemLines));
            }

            //if Receive Item Events are passed in, set the UIPurchaseOrderReceiveItemEventLines to use them
            if (newReceiveItemEventLines != null)
            {
                // Pairs lines with the supplied receive lines in order, removing each from the
                // caller's list as it is used. Lines left without a match create their own lazily.
                // Surplus supplied lines stay in the caller's list.
                foreach (var line in _lines.OfType<UIPurchaseOrderReceiveItemEventLine>())
                {
                    if (newReceiveItemEventLines.Any())
                    {
                        var riLine = newReceiveItemEventLines.First();
                        line.InjectReceiveItemEventLine(riLine);
                        newReceiveItemEventLines.Remove(riLine);
                    }
                }
            }

            // Runs after injection so that amounts reflect the attached receive lines.
            _lines.OfType<UIPurchaseOrderReceiveItemEventLine>().ForEach(c => c.SetupItemLine());
        }

        /// <summary>
        /// Get the lines.
        /// </summary>
        public override UIPurchaseOrderLineList Lines
        {
            get
            {
                // Lines are generated on first access and reused afterwards.
                if (_lines == null)
                {
                    GeneratePurchaseOrderLines();
                }
                
                return _lines;
            }
        }   
    }
}
