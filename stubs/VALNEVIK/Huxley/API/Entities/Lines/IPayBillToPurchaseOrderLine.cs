// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPayBillToPurchaseOrderLine : IPayBillEventLineBase
    {
        int PurchaseOrderId { get; set; }
    }
}
