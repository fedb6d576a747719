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
    /// The expenses of a job that tracks reimbursements, and of its customer's jobs, still to be
    /// reimbursed. They are the purchase and spend-money lines stored against the job; the
    /// stand-in keeps them as reimbursement summaries in the company file's property
    /// "JobReimburse", which the purchase and banking screens fill as they save.
    /// </summary>
    public class JobReimburseContainerService : StandInService, IJobReimburseContainerService
    {
        public JobReimburseContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IJobReimburseContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int jobId, int cardId)
        {
            var jobs = Data.List<IJob>(SetType.JobItem).Where(j => j.IsTrackingReimbursements).ToDictionary(j => j.Id);
            var open = Open().Where(s => jobs.ContainsKey(s.JobId)).ToList();
            var container = new JobReimburseContainer
            {
                JobReimburseSummaries = open.Where(s => s.JobId == jobId).Select(s => Record.Project<IJobReimburseSummary>(s)).ToList(),
                CustomerReimburseSummaries = open.Where(s => cardId != 0 && jobs[s.JobId].CustomerCardId == cardId).ToList(),
            };
            return Build(objectSetVersions, container);
        }

        public ICompositeObject<IJobReimburseContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IJobReimburseContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectById(objectSetVersions, id, 0);
        }

        public ICompositeObject<IJobReimburseContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, new JobReimburseContainer { JobReimburseSummaries = new List<IJobReimburseSummary>(), CustomerReimburseSummaries = new List<ICustomerReimburseSummary>() });
        }

        private ICompositeObject<IJobReimburseContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, JobReimburseContainer container)
        {
            return CompositeBuilder.Build<IJobReimburseContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private IEnumerable<ICustomerReimburseSummary> Open()
        {
            return (Data.GetProperty("JobReimburse") as IEnumerable<ICustomerReimburseSummary> ?? Enumerable.Empty<ICustomerReimburseSummary>()).Select(Record.Copy).ToList();
        }

        /// <summary>
        /// The lines in the container's job list are the ones reimbursed: they leave the open list.
        /// </summary>
        public bool ProcessContainer(IJobReimburseContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = new List<IValidationResult>();
            ProcessContainer(container);
            return true;
        }

        public void ProcessContainer(IJobReimburseContainer container)
        {
            var reimbursed = (container.JobReimburseSummaries ?? Enumerable.Empty<IJobReimburseSummary>()).Select(s => s.Id)
                .Concat((container.CustomerReimburseSummaries ?? Enumerable.Empty<ICustomerReimburseSummary>()).Select(s => s.Id))
                .ToList();
            Data.SetProperty("JobReimburse", Open().Where(s => !reimbursed.Contains(s.Id)).ToList());
        }
    }
}
