// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IItemRegister : IAggregateRoot
    {
        int ItemId { get; }
        int Month { get; set; }
        int Year { get; set; }
        decimal? PurchaseUnits { get; set; }
        decimal? SoldUnits { get; set; }
        decimal? PurchaseAmount { get; set; }
        decimal? SoldAmount { get; set; }
        decimal? CostOfSales { get; set; }
    }
}
