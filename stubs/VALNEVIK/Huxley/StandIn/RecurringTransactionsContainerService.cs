// Business-layer stand-in.
using System;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The recurring transactions list: every stored schedule, by name.
    /// </summary>
    public class RecurringTransactionsContainerService : StandInService, IRecurringTransactionsContainerService
    {
        public RecurringTransactionsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IRecurringTransactionsContainer> GetCompositeObject(System.Collections.Generic.IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new RecurringTransactionsContainer
            {
                RecurringSchedules = Data.List<IBusinessObject>(SetType.RecurringSchedule)
                    .Select(s => Record.Project<IScheduleList>(s))
                    .OrderBy(s => s.Name, StringComparer.OrdinalIgnoreCase)
                    .ToList(),
            };
            return CompositeBuilder.Build<IRecurringTransactionsContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
