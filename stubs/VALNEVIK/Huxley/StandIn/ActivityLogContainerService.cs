// Business-layer stand-in.
using System;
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
    /// The log of one card's slips between two dates, with each slip's activity and customer.
    /// </summary>
    public class ActivityLogContainerService : StandInService, IActivityLogContainerService
    {
        public ActivityLogContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IActivityLogContainer> GetActivityLogContainer(int providerCardId, DateTime fromDate, DateTime toDate)
        {
            var activities = Data.List<IActivity>(SetType.ActivityItem).ToDictionary(a => a.Id);
            var rows = Data.List<IActivitySlip>(SetType.ActivitySlip)
                .Where(s => s.ProviderCardId == providerCardId && s.Date.Date >= fromDate.Date && s.Date.Date <= toDate.Date)
                .OrderBy(s => s.Date).ThenBy(s => s.Id)
                .Select(s =>
                {
                    activities.TryGetValue(s.ActivityId, out var activity);
                    return Record.Create<IActivityLogSummary>(new Dictionary<string, object>
                    {
                        { "Id", s.Id },
                        { "CustomerId", s.CustomerId },
                        { "CustomerName", JobsRecords.CardName(JobsRecords.Card(Data, s.CustomerId)) },
                        { "ActivitySlipDate", (DateTime?)s.Date },
                        { "ActivityId", s.ActivityId },
                        { "ActivityName", activity?.Name },
                        { "UnitCount", s.UnitCount },
                        { "StartTime", s.StartTime },
                        { "EndTime", s.EndTime },
                        { "Notes", s.Notes },
                        { "Identifier", s.EventId },
                        { "AdjustmentCount", s.AdjustmentCount },
                        { "AlreadyBilledCount", s.AlreadyBilledCount },
                        { "IsActivityChargeable", activity?.Chargeable ?? false },
                    });
                })
                .ToList();
            return CompositeBuilder.Build<IActivityLogContainer>(CompanyFile, null, new ActivityLogContainer { ActivityLogSummaries = rows }, false, out _);
        }

        public ICompositeObject<IActivityLogContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build<IActivityLogContainer>(CompanyFile, objectSetVersions, new ActivityLogContainer { ActivityLogSummaries = new List<IActivityLogSummary>() }, false, out _);
        }
    }
}
