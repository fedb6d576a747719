// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ISettlePurchaseReturnToPurchaseOrderLine : ISettlePurchaseReturnEventLineBase
    {
        int PurchaseOrderId { get; set; }
    }
}
