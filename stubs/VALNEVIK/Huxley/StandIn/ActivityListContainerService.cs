// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Every activity as a summary row, in order of their ids.
    /// </summary>
    public class ActivityListContainerService : StandInService, IActivityListContainerService
    {
        public ActivityListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IActivityListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var activities = Data.List<IActivity>(SetType.ActivityItem)
                .OrderBy(a => a.Identifier)
                .Select(a => Record.Create<IActivitySummary>(new Dictionary<string, object>
                {
                    { "Id", a.Id },
                    { "Identifier", a.Identifier },
                    { "Name", a.Name },
                    { "UnitType", a.ActivityUnitType },
                    { "Chargeable", a.Chargeable },
                    { "IsInactive", !a.IsVisible },
                }))
                .ToList();
            return CompositeBuilder.Build<IActivityListContainer>(CompanyFile, objectSetVersions, new ActivityListContainer { Activities = activities }, false, out _);
        }
    }
}
