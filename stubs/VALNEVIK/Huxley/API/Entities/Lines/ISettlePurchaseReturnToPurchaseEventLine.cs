// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ISettlePurchaseReturnToPurchaseEventLine : ISettlePurchaseReturnEventLineBase
    {
        int PurchaseEventId { get; set; }

        int? AccountId { get; set; }
    }
}
