// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsItemProfitMarginSummary
    {
        string ItemNumber { get; }
        string ItemName { get; }
        decimal? Sell { get; }
        decimal? Buy { get; }
        decimal? ProfitMargin { get; }
        decimal? ProfitMarginPercentage { get; }
        decimal? QuantitySold { get; }
        bool BuyItem { get; }
        bool SellItem { get; }
        bool InventoryItem { get; }
    }
}
