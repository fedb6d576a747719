// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The item list: a row per stored item with its stock on hand, filtered by kind, by text in
    /// its number, name or description, and by its supplier's item number.
    /// </summary>
    public class ItemListContainerService : StandInService, IItemListContainerService
    {
        public ItemListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IItemListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, Data.List<IItem>(SetType.ItemItem));
        }

        public ICompositeObject<IItemListContainer> GetItemListContainer(ItemType itemType, string itemDescription, string primarySupplier, string supplierItemNo)
        {
            var items = Data.List<IItem>(SetType.ItemItem).Where(i =>
                (itemType == ItemType.All
                    || itemType == ItemType.Bought && i.IsPurchased
                    || itemType == ItemType.Sold && i.IsSold
                    || itemType == ItemType.Inventoried && i.IsInventoried)
                && (string.IsNullOrEmpty(itemDescription) || Contains(i.ItemNumber, itemDescription) || Contains(i.ItemName, itemDescription) || Contains(i.ItemDescription, itemDescription))
                && (string.IsNullOrEmpty(supplierItemNo) || Contains(i.PurchasedItem?.SupplierItemNumber, supplierItemNo))
                && (string.IsNullOrEmpty(primarySupplier) || Contains(SupplierName(i), primarySupplier)));
            return Build(null, items);
        }

        private ICompositeObject<IItemListContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, IEnumerable<IItem> items)
        {
            var container = new ItemListContainer { ItemList = items.OrderBy(i => i.ItemNumber).Select(Summary).ToList() };
            return CompositeBuilder.Build<IItemListContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private IItemSummary Summary(IItem item)
        {
            var values = new Dictionary<string, object>();
            for (var index = 0; index < 3; index++)
            {
                values["CustomField" + (index + 1)] = item.CustomFieldValues.FirstOrDefault(v => v.Index == index)?.Value;
                values["CustomList" + (index + 1)] = CustomListValue(item, index);
            }
            return Record.Create<IItemSummary>(new Dictionary<string, object>(values)
            {
                { nameof(IItemSummary.Id), item.Id },
                { nameof(IItemSummary.ItemNumber), item.ItemNumber },
                { nameof(IItemSummary.Name), item.ItemName },
                { nameof(IItemSummary.ItemDescription), item.ItemDescription },
                { nameof(IItemSummary.IsActive), !item.IsInactive },
                { nameof(IItemSummary.IsBought), item.IsPurchased },
                { nameof(IItemSummary.IsSold), item.IsSold },
                { nameof(IItemSummary.IsInventoried), item.IsInventoried },
                { nameof(IItemSummary.OnHand), (double?)(double)InventoryLedger.OnHand(Data, item.Id) },
                { nameof(IItemSummary.LastCost), item.PurchasedItem?.LastPurchasedPrice },
                { nameof(IItemSummary.SellPrice), item.SoldItem?.BaseSellingPrice },
                { nameof(IItemSummary.IsSellPriceTaxInclusive), item.SoldItem?.IsInclusive ?? false },
                { nameof(IItemSummary.PrimarySupplier), SupplierName(item) },
                { nameof(IItemSummary.SupplierItemNumber), item.PurchasedItem?.SupplierItemNumber },
                { nameof(IItemSummary.RestockingAlertLevel), item.PurchasedItem?.RestockingAlertLevel ?? item.InventoriedItem?.MinimumLevelForReinventoryAlert },
            });
        }

        /// <summary>
        /// The item's value of its custom list with this index.
        /// </summary>
        private string CustomListValue(IItem item, int listIndex)
        {
            return item.CustomListValues
                .Select(id => Data.Get<ICustomListValue>(SetType.CustomListValue, id))
                .FirstOrDefault(v => v != null && Data.Get<ICustomList>(SetType.CustomListItem, v.CustomListId)?.ListIndex == listIndex)?.Value;
        }

        /// <summary>
        /// The name of the item's primary supplier card, when the file holds it.
        /// </summary>
        private string SupplierName(IItem item)
        {
            var supplierId = item.PurchasedItem?.SupplierId;
            var card = supplierId.HasValue ? Data.Get<object>(SetType.CardItemWithPriceLevels, supplierId.Value) : null;
            return card == null ? null : Record.Get<string>(card, "Name");
        }

        private static bool Contains(string value, string part)
        {
            return value != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
