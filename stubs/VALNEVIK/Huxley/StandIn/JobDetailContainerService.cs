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

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One job with its rules; saving checks the rules and stores the job.
    /// </summary>
    public class JobDetailContainerService : StandInService, IJobDetailContainerService
    {
        public JobDetailContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private JobService Jobs => new JobService(CompanyFile);

        public ICompositeObject<IJobDetailContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IJobDetailContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var job = JobsRecords.Job(Data, id);
            return job == null ? null : Build(objectSetVersions, job);
        }

        public ICompositeObject<IJobDetailContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var job = Record.Create<IJob>();
            job.IsVisible = true;
            job.Joblevel = 1;
            return Build(objectSetVersions, job);
        }

        private ICompositeObject<IJobDetailContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, IJob job)
        {
            var container = new JobDetailContainer { Job = job, JobValidationRule = Jobs.GetValidationRules(typeof(IJob)) };
            return CompositeBuilder.Build<IJobDetailContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public bool ProcessContainer(IJobDetailContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Jobs.Validate(container.Job).ToList();
            if (warnings.Any())
            {
                return false;
            }
            Save(container.Job);
            return true;
        }

        public void ProcessContainer(IJobDetailContainer container)
        {
            StopOnError(Jobs.Validate(container.Job));
            Save(container.Job);
        }

        private void Save(IJob job)
        {
            job.Identifier = job.Identifier.Trim();
            Record.Set(job, "Id", Data.Save(SetType.JobItem, job));
        }
    }
}
