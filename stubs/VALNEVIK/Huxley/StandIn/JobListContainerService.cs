// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The job tree: every job with its level, each parent before its children.
    /// </summary>
    public class JobListContainerService : StandInService, IJobListContainerService
    {
        public JobListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IJobListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new JobListContainer { Jobs = JobsRecords.Jobs(Data) };
            return CompositeBuilder.Build<IJobListContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
