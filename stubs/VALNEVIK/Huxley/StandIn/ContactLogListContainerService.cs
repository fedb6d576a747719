// Business-layer stand-in.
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
    /// Every stored contact log entry, the latest contact first.
    /// </summary>
    public class ContactLogListContainerService : StandInService, IContactLogListContainerService
    {
        public ContactLogListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IContactLogListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var logs = Data.List<IContactLog>(SetType.ContactLog)
                .OrderByDescending(l => l.ContactDate)
                .ThenByDescending(l => l.Id)
                .Select(Record.Project<IContactLogSummary>)
                .ToList();
            return CompositeBuilder.Build<IContactLogListContainer>(CompanyFile, objectSetVersions, new ContactLogListContainer { ContactLogs = logs }, false, out _);
        }
    }
}
