// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IAutoBuildItemSummary
    {
        int ItemId { get; }
        string ItemNumber { get; }
        string Name { get; }
        double? OnHand { get; }
        double? OnOrder { get; }
        double? NetOnHand { get; }
        double? QuantityBuilt { get; }
        double? QuantityToBeBuilt { get; set; }
        double? RestockQuantity { get; }
        double? MinLevelForRestockAlert { get; }
    }
}
