// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IItemRegisterSummary
    {
        int Id { get; }
        DateTime? Date { get; }
        string Source { get; }
        string IDNo { get; }
        string ItemNumber { get; }
        string Memo { get; }
        double? Quantity { get; }
        decimal? Amount { get; }
        double? OnHand { get; }
        decimal? CurrentValue { get; }
        InventorySourceType Type { get; }
        bool IsBusinessEventAllowChange { get; }
        bool IsBusinessEventAllowDelete { get; }
    }
}
