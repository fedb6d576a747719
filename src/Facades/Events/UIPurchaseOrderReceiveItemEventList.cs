/*
 * Typed list of receive-item-event wrappers, each built around one purchase order. It adds nothing
 * to the base entity list beyond its constructors.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.AccountRight;
using VALNEVIK.Huxley.UI.Framework.ModelDecorators;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Parameters;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// List of ReceiveItemEvent objects
    /// </summary>
    public class UIPurchaseOrderReceiveItemEventList : UIEntityList<UIPurchaseOrderReceiveItemEvent, IPurchaseOrder>
    {
        public UIPurchaseOrderReceiveItemEventList()
        {
        }

        /// <summary>
        /// Wraps each supplied purchase order as one list entry.
        /// </summary>
        public UIPurchaseOrderReceiveItemEventList(IEnumerable<IPurchaseOrder> purchaseOrderList) : base(purchaseOrderList)
        {
        }

    }
}
