// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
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
    /// Expenses still to be reimbursed: the debits of posted journals, bills and spend money to cost
    /// of sales and expense accounts (5, 6 and 9) assigned to a job that tracks reimbursements. The job list holds
    /// those of the job, the customer list those of every job of the customer. Processing marks
    /// the lines in the container reimbursed, so they leave both lists.
    /// </summary>
    public class JobReimburseContainerService : StandInService, IJobReimburseContainerService
    {
        private const string Reimbursed = "JobReimbursedLines";

        // The entries whose expenses can be reimbursed, by the journal they post to.
        private static readonly Dictionary<SourceJournalType, Type> Sources = new Dictionary<SourceJournalType, Type>
        {
            { SourceJournalType.General, typeof(IGeneralAccountingEvent) },
            { SourceJournalType.Purchases, typeof(IPurchaseEvent) },
            { SourceJournalType.CashExpense, typeof(ICashPaymentEvent) },
        };

        public JobReimburseContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IJobReimburseContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int jobId, int cardId)
        {
            var jobs = Data.List<IJob>(SetType.JobItem).ToDictionary(j => j.Id);
            var open = Open(jobs).ToList();
            var container = new JobReimburseContainer
            {
                JobReimburseSummaries = open.Where(s => s.JobId == jobId).Select(s => Record.Project<IJobReimburseSummary>(s)).ToList(),
                CustomerReimburseSummaries = open.Where(s => cardId != 0 && jobs[s.JobId].CustomerCardId == cardId).ToList(),
            };
            return Build(objectSetVersions, container);
        }

        private IEnumerable<ICustomerReimburseSummary> Open(Dictionary<int, IJob> jobs)
        {
            var reimbursed = ReimbursedIds();
            return JobsRecords.JobLines(Data)
                .Where(l => Sources.ContainsKey(l.Line.SourceJournal) && !l.Line.IsCredit && "569".IndexOf(l.Account.Identifier?.FirstOrDefault() ?? ' ') >= 0)
                .Where(l => jobs.TryGetValue(l.Line.JobId.Value, out var job) && job.IsTrackingReimbursements)
                .Select(l => Record.Create<ICustomerReimburseSummary>(new Dictionary<string, object>
                {
                    { "Id", l.Line.Id },
                    { "EventId", l.Line.EventId },
                    { "LineId", l.Line.Id % 1000 },
                    { "Description", string.IsNullOrEmpty(l.Line.Description) ? l.Line.Memo : l.Line.Description },
                    { "DateOccurred", l.Line.Date },
                    { "JobId", l.Line.JobId.Value },
                    { "JobNumber", jobs[l.Line.JobId.Value].Identifier },
                    { "Cost", (decimal?)l.Amount },
                    { "CardId", jobs[l.Line.JobId.Value].CustomerCardId },
                    { "DomainType", Sources[l.Line.SourceJournal] },
                }))
                .Where(s => !reimbursed.Contains(s.Id))
                .ToList();
        }

        private List<int> ReimbursedIds()
        {
            return (Data.GetProperty(Reimbursed) as IEnumerable<int> ?? Enumerable.Empty<int>()).ToList();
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

        public bool ProcessContainer(IJobReimburseContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = new List<IValidationResult>();
            ProcessContainer(container);
            return true;
        }

        public void ProcessContainer(IJobReimburseContainer container)
        {
            var reimbursed = ReimbursedIds();
            reimbursed.AddRange((container.JobReimburseSummaries ?? Enumerable.Empty<IJobReimburseSummary>()).Select(s => s.Id));
            reimbursed.AddRange((container.CustomerReimburseSummaries ?? Enumerable.Empty<ICustomerReimburseSummary>()).Select(s => s.Id));
            Data.SetProperty(Reimbursed, reimbursed.Distinct().ToList());
        }
    }
}
