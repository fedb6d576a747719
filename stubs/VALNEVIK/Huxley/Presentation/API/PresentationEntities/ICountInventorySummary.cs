// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICountInventorySummary
    {
        int ItemId { get; }
        string ItemNumber { get; }
        string ItemName { get; }
        double? OnHand { get; }
        int InventoriedAccountId { get; }
        int LocationId { get; }
        string LocationIdentifier { get; }
        string LocationName { get; }
        decimal Counted { get; set; }
    }
}
