/*
 * Declares a UIEntityList typed to UIPurchaseOrder and IPurchaseOrder; one constructor takes no
 * input, the other hands a purchase order sequence straight to the base list.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseOrderList : UIEntityList<UIPurchaseOrder, IPurchaseOrder>
    {
        public UIPurchaseOrderList()
        {

        }

        public UIPurchaseOrderList(IEnumerable<IPurchaseOrder> purchaseOrderList)
            : base(purchaseOrderList)
        {

        }

    }
}
