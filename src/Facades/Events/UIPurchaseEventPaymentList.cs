/*
 * Holds a list of payment facades over purchase events; the second constructor hands the given
 * events to the base list, the first starts empty.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseEventPaymentList : UIEntityList<UIPurchaseEventPayment, IPurchaseEvent>
    {
        public UIPurchaseEventPaymentList()
        {
        }

        public UIPurchaseEventPaymentList(IEnumerable<IPurchaseEvent> purchaseEventList)
            : base(purchaseEventList)
        {
        }        
    }
}
