// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISettlePurchaseReturnEvent : IBaseTransferEvent
    {
        IList<ISettlePurchaseReturnEventLineBase> Lines { get; }
        int? PurchaseEventId { get; set; }
    }
}
