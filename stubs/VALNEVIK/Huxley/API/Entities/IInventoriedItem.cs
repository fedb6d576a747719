// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IInventoriedItem : IAggregateRoot
    {
        int? DefaultReceiveLocationId { get; set; }
        double? DefaultReorderQuantity { get; set; }
        int? DefaultSellLocationId { get; set; }
        IItemAutoBuild ItemAutoBuild { get; set; }
        int ItemId { get; }
        double? MinimumLevelForReinventoryAlert { get; set; }
    }
}
