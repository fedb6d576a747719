// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPurchaseOrderSubTotalLine : IPurchaseOrderLineBase
    {
        IAmount SubTotal { get; }
        decimal SubTotalForeign { get; }
        IAmount TaxSubTotal { get; }
        decimal TaxSubTotalForeign { get; }
    }
}
