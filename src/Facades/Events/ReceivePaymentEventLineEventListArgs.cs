/*
 * Event arguments that carry a list of receive-payment line facades to handlers; the list is
 * stored as passed and exposed through List without copying.
 */
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class ReceivePaymentEventLineEventListArgs : EventArgs
    {
        private readonly IList<IUIReceivePaymentEventLine> _list;

        public ReceivePaymentEventLineEventListArgs(IList<IUIReceivePaymentEventLine> list)
        {
            _list = list;
        }

        public IList<IUIReceivePaymentEventLine> List
        {
            get { return _list; }

        }
    }
}
