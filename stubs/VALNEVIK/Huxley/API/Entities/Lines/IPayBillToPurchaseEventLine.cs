// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPayBillToPurchaseEventLine : IPayBillEventLineBase
    {
        int PurchaseEventId { get; set; }
    }
}
