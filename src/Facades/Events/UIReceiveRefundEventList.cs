/*
 * Typed list of receive-refund event facades, built empty or from a sequence of business objects.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIReceiveRefundEventList : UIEntityList<UIReceiveRefundEvent, IReceiveRefundEvent>
    {
        public UIReceiveRefundEventList()
        {
        }

        public UIReceiveRefundEventList(IEnumerable<IReceiveRefundEvent> list)
            : base(list)
        {
        }
    }
}
