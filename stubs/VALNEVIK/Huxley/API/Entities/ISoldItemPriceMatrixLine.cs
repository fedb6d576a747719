// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISoldItemPriceMatrixLine : IAggregateRoot
    {
        decimal PriceForQuantity { get; set; }
        int PriceLevelId { get; set; }
        double Quantity { get; set; }
    }
}
