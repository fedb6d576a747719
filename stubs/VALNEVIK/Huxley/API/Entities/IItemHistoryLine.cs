// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IItemHistoryLine : IAggregateRoot
    {
        double? BoughtUnits { get; set; }
        decimal? CostOfSales { get; set; }
        int HistoryPeriod { get; set; }
        int HistoryYear { get; set; }
        int ItemId { get; }
        decimal? PurchaseAmount { get; set; }
        decimal? SoldAmount { get; set; }
        double? SoldUnits { get; set; }
    }
}
