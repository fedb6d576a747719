/*
 * Declares a UIEntityList typed to UIPurchaseOrderPayment and IPurchaseOrder; one constructor
 * takes no input, the other passes a purchase order sequence to the base list.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseOrderPaymentList : UIEntityList<UIPurchaseOrderPayment, IPurchaseOrder>
    {
        public UIPurchaseOrderPaymentList()
        {

        }

        public UIPurchaseOrderPaymentList(IEnumerable<IPurchaseOrder> purchaseOrderList)
            : base(purchaseOrderList)
        {

        }

    }
}
