/*
 * A bindable list of cash receipt event facades, created empty or from a sequence of cash receipt
 * event business objects.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICashReceiptEventList : UIEntityList<UICashReceiptEvent, ICashReceiptEvent>
    {
        public UICashReceiptEventList()
        {
        }

        public UICashReceiptEventList(IEnumerable<ICashReceiptEvent> list) 
            : base(list)
        {
        }
    }
}
