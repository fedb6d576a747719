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
    /// The count sheet: a row per inventoried item and location it is held at (the primary
    /// location when it has no stock elsewhere), with the quantity on hand there; the count
    /// starts at that quantity. Counts are saved as inventory adjustments, not here.
    /// </summary>
    public class CountInventoryContainerService : StandInService, ICountInventoryContainerService
    {
        public CountInventoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICountInventoryContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ICountInventoryContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ICountInventoryContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var primaryLocationId = InventoryLedger.PrimaryLocationId(Data);
            var movements = InventoryLedger.Movements(Data).ToList();
            var rows = new List<ICountInventorySummary>();
            foreach (var item in Data.List<IItem>(SetType.ItemItem).Where(i => i.IsInventoried && !i.IsInactive).OrderBy(i => i.ItemNumber))
            {
                var locationIds = movements.Where(m => m.ItemId == item.Id).Select(m => m.LocationId ?? primaryLocationId).Distinct().ToList();
                if (!locationIds.Any())
                {
                    locationIds.Add(primaryLocationId);
                }
                foreach (var locationId in locationIds)
                {
                    var location = locationId.HasValue ? Data.Get<ILocation>(SetType.Location, locationId.Value) : null;
                    var onHand = movements.Where(m => m.ItemId == item.Id && (m.LocationId ?? primaryLocationId) == locationId).Sum(m => m.Quantity);
                    rows.Add(Record.Create<ICountInventorySummary>(new Dictionary<string, object>
                    {
                        { nameof(ICountInventorySummary.ItemId), item.Id },
                        { nameof(ICountInventorySummary.ItemNumber), item.ItemNumber },
                        { nameof(ICountInventorySummary.ItemName), item.ItemName },
                        { nameof(ICountInventorySummary.OnHand), (double?)(double)onHand },
                        { nameof(ICountInventorySummary.InventoriedAccountId), item.AssetAccountId ?? 0 },
                        { nameof(ICountInventorySummary.LocationId), locationId ?? 0 },
                        { nameof(ICountInventorySummary.LocationIdentifier), location?.Identifier },
                        { nameof(ICountInventorySummary.LocationName), location?.Name },
                        { nameof(ICountInventorySummary.Counted), onHand },
                    }));
                }
            }
            var container = new CountInventoryContainer { CountInventoryList = rows };
            return CompositeBuilder.Build<ICountInventoryContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public bool ProcessContainer(ICountInventoryContainer container, out IEnumerable<IValidationResult> warnings)
        {
            throw new NotSupportedException("Counts are recorded as inventory adjustments.");
        }

        public void ProcessContainer(ICountInventoryContainer container)
        {
            throw new NotSupportedException("Counts are recorded as inventory adjustments.");
        }
    }
}
