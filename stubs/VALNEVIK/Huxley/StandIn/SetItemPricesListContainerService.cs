// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The selling prices of the sold items, with their average and last cost. Saving sets each
    /// listed item's base selling price, which is its first price level's price.
    /// </summary>
    public class SetItemPricesListContainerService : StandInService, ISetItemPricesListContainerService
    {
        public SetItemPricesListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ISetItemPricesListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ISetItemPricesListContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ISetItemPricesListContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var rows = Data.List<IItem>(SetType.ItemItem).Where(i => i.IsSold).OrderBy(i => i.ItemNumber).Select(item =>
                Record.Create<ISetItemPriceSummary>(new Dictionary<string, object>
                {
                    { nameof(ISetItemPriceSummary.Id), item.Id },
                    { nameof(ISetItemPriceSummary.ItemNumber), item.ItemNumber },
                    { nameof(ISetItemPriceSummary.Name), item.ItemName },
                    { nameof(ISetItemPriceSummary.SellPrice), item.SoldItem.BaseSellingPrice ?? 0m },
                    { nameof(ISetItemPriceSummary.AvgCost), item.IsInventoried ? (decimal?)InventoryLedger.AverageCost(Data, item.Id) : null },
                    { nameof(ISetItemPriceSummary.LastCost), item.PurchasedItem?.LastPurchasedPrice },
                })).ToList();
            var container = new SetItemPricesListContainer { ItemPriceList = rows };
            return CompositeBuilder.Build<ISetItemPricesListContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public bool ProcessContainer(ISetItemPricesListContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(container);
            if (warnings.Any())
            {
                return false;
            }
            Save(container);
            return true;
        }

        public void ProcessContainer(ISetItemPricesListContainer container)
        {
            if (Validate(container).Any(f => f.Severity == Severity.Error))
            {
                throw new HuxleyApplicationException(ExceptionCodes.UISomeError, "The item prices are not valid and were not saved.");
            }
            Save(container);
        }

        private List<IValidationResult> Validate(ISetItemPricesListContainer container)
        {
            var findings = new List<IValidationResult>();
            foreach (var row in container.ItemPriceList ?? new List<ISetItemPriceSummary>())
            {
                var item = Data.Get<IItem>(SetType.ItemItem, row.Id);
                if (item == null || !item.IsSold)
                {
                    findings.Add(ValidationFinding.Error(row, nameof(ISetItemPriceSummary.Id), RuleCode.RecordMissing));
                }
                if (row.SellPrice < 0m)
                {
                    findings.Add(ValidationFinding.Error(row, nameof(ISetItemPriceSummary.SellPrice), RuleCode.OutOfRange));
                }
            }
            return findings;
        }

        /// <summary>
        /// The first price level at quantity 0 follows the base price, as on the item screen.
        /// </summary>
        private void Save(ISetItemPricesListContainer container)
        {
            foreach (var row in container.ItemPriceList ?? new List<ISetItemPriceSummary>())
            {
                var item = Data.Get<IItem>(SetType.ItemItem, row.Id);
                item.SoldItem.BaseSellingPrice = row.SellPrice;
                foreach (var line in item.SoldItem.PriceMatrix.Where(l => l.Quantity == 0 && l.PriceLevelId == 1))
                {
                    line.PriceForQuantity = row.SellPrice;
                }
                Data.Save(SetType.ItemItem, item);
            }
        }
    }
}
