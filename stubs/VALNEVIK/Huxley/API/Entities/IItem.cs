// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IItem : IAggregateRoot
    {
        int? AssetAccountId { get; set; }
        int? CostOfSalesAccountId { get; set; }
        IList<IItemCustomFieldValue> CustomFieldValues { get; }
        IList<int> CustomListValues { get; }
        int? ExpenseAccountId { get; set; }
        IEnumerable<IItemHistoryLine> HistoryLines { get; }
        int? IncomeAccountId { get; set; }
        IInventoriedItem InventoriedItem { get; set; }
        bool IsInactive { get; set; }
        bool IsInventoried { get; }
        bool IsNew { get; }
        bool IsPurchased { get; }
        bool IsSold { get; }
        string ItemDescription { get; set; }
        string ItemName { get; set; }
        string ItemNumber { get; set; }
        IPurchasedItem PurchasedItem { get; set; }
        ISoldItem SoldItem { get; set; }
        bool UseItemDescriptionOnSalesPurchases { get; set; }
    }
}
