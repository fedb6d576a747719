// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IItemSummary
    {
        int Id { get; }
        string ItemNumber { get; }
        string Name { get; }
        double? OnHand { get; }
        decimal? LastCost { get; }
        decimal? SellPrice { get; }
        bool IsSellPriceTaxInclusive { get; }
        bool IsActive { get; }
        string ItemDescription { get; }
        bool IsBought { get; }
        bool IsInventoried { get; }
        bool IsSold { get; }
        string PrimarySupplier { get; }
        string SupplierItemNumber { get; }
        double? RestockingAlertLevel { get; }
        string CustomList1 { get; }
        string CustomList2 { get; }
        string CustomList3 { get; }
        string CustomField1 { get; }
        string CustomField2 { get; }
        string CustomField3 { get; }
    }
}
