/*
 * Collection of cash payment event facades, each wrapping an ICashPaymentEvent; it adds only
 * constructors for an empty list or one built from events.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICashPaymentEventList : UIEntityList<UICashPaymentEvent, ICashPaymentEvent>
    {
        #region Constructor

        public UICashPaymentEventList()
        {
        }

        public UICashPaymentEventList(IEnumerable<ICashPaymentEvent> list)
            : base(list)
        {
        }

        #endregion
    }
}
