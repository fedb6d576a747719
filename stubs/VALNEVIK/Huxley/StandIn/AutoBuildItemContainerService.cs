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
    /// The items that are built from components (all, or those asked for), with what is on hand
    /// and their restocking figures. Nothing is saved here: the builds are made through the
    /// build items screen.
    /// </summary>
    public class AutoBuildItemContainerService : StandInService, IAutoBuildItemContainerService
    {
        public AutoBuildItemContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IAutoBuildItemContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetAutoBuildItemCompositeObject(objectSetVersions);
        }

        public ICompositeObject<IAutoBuildItemContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetAutoBuildItemCompositeObject(objectSetVersions, new List<int> { id });
        }

        public ICompositeObject<IAutoBuildItemContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetAutoBuildItemCompositeObject(objectSetVersions);
        }

        public ICompositeObject<IAutoBuildItemContainer> GetAutoBuildItemCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, i => true);
        }

        public ICompositeObject<IAutoBuildItemContainer> GetAutoBuildItemCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions, IList<int> itemIdList)
        {
            return Build(objectSetVersions, i => itemIdList != null && itemIdList.Contains(i.Id));
        }

        public bool ProcessContainer(IAutoBuildItemContainer container, out IEnumerable<IValidationResult> warnings)
        {
            throw new NotSupportedException("Items are built through the build items screen.");
        }

        public void ProcessContainer(IAutoBuildItemContainer container)
        {
            throw new NotSupportedException("Items are built through the build items screen.");
        }

        private ICompositeObject<IAutoBuildItemContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, Func<IItem, bool> include)
        {
            var rows = Data.List<IItem>(SetType.ItemItem)
                .Where(i => i.IsInventoried && i.InventoriedItem.ItemAutoBuild != null && i.InventoriedItem.ItemAutoBuild.ItemAutoBuildLine.Any() && include(i))
                .OrderBy(i => i.ItemNumber)
                .Select(Summary)
                .ToList();
            var container = new AutoBuildItemContainer { AutoBuildItemList = rows };
            return CompositeBuilder.Build<IAutoBuildItemContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private IAutoBuildItemSummary Summary(IItem item)
        {
            var onHand = (double)InventoryLedger.OnHand(Data, item.Id);
            return Record.Create<IAutoBuildItemSummary>(new Dictionary<string, object>
            {
                { nameof(IAutoBuildItemSummary.ItemId), item.Id },
                { nameof(IAutoBuildItemSummary.ItemNumber), item.ItemNumber },
                { nameof(IAutoBuildItemSummary.Name), item.ItemName },
                { nameof(IAutoBuildItemSummary.OnHand), (double?)onHand },
                { nameof(IAutoBuildItemSummary.OnOrder), (double?)0d },
                { nameof(IAutoBuildItemSummary.NetOnHand), (double?)onHand },
                { nameof(IAutoBuildItemSummary.QuantityBuilt), (double?)item.InventoriedItem.ItemAutoBuild.QuantityBuilt },
                { nameof(IAutoBuildItemSummary.RestockQuantity), item.InventoriedItem.DefaultReorderQuantity },
                { nameof(IAutoBuildItemSummary.MinLevelForRestockAlert), item.InventoriedItem.MinimumLevelForReinventoryAlert },
            });
        }
    }
}
