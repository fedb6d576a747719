/*
 * Event arguments that hand a list of pay bill event lines to handlers, storing the given list
 * reference and exposing it through a getter-only property.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class PayBillEventLineEventListArgs : System.EventArgs
    {
        private readonly IList<IUIPayBillEventLine> _list;

        /// <summary>
        /// The argument is not checked, so List returns null if null is passed, and changes made to
        /// the list by either side are seen by both.
        /// </summary>
        public PayBillEventLineEventListArgs(IList<IUIPayBillEventLine> list)
        {
            _list = list;
        }

        public IList<IUIPayBillEventLine> List
        {
            get { return _list; }
        }

    }
}
