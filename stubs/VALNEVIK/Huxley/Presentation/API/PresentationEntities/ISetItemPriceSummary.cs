// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ISetItemPriceSummary
    {
        int Id { get; }
        string Name { get; }
        string ItemNumber { get; }
        decimal SellPrice { get; set; }
        decimal? AvgCost { get; }
        decimal? LastCost { get; }
    }
}
