/*
 * List of receive-refund line facades. New lines get their business object from
 * IReceiveRefundEventService.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIReceiveRefundEventLineList : UIEntityList<UIReceiveRefundEventLine, IReceiveRefundForPurchaseEventLine>
    {
        public UIReceiveRefundEventLineList()
        {
        }

        public UIReceiveRefundEventLineList(IList<IReceiveRefundForPurchaseEventLine> list)
            : base(list)
        {
        }

        protected override IReceiveRefundForPurchaseEventLine GetNewBusinessObject()
        {
            // The service is requested from Context for each new line.
            return Context.CreateService<IReceiveRefundEventService>().GetNewEventLine();
        }
    }
}
