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
    /// A job's balances: the opening balances and the posted journal lines of the job and of every
    /// job below it, summed by kind of account. Income accounts (4 and 8) count as income, cost of
    /// sales (5) as costs, expenses (6 and 9) as expenses; the net profit is income less costs and
    /// expenses.
    /// </summary>
    public class BalancesJobContainerService : StandInService, IBalancesJobContainerService
    {
        public BalancesJobContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBalancesJobContainer> GetBalancesJobContainer(int jobId)
        {
            var jobs = JobsRecords.Jobs(Data);
            var job = jobs.FirstOrDefault(j => j.Id == jobId);
            if (job == null)
            {
                return null;
            }
            var jobIds = JobsRecords.JobAndDescendants(jobs, jobId).ToList();
            var balances = Data.List<IJobBalance>(SetType.JobBalance).Where(b => jobIds.Contains(b.JobId)).ToList();
            var accounts = Data.List<IAccount>(SetType.AccountSet).ToDictionary(a => a.Id);
            var amounts = balances.Where(b => accounts.ContainsKey(b.AccountId)).Select(b => (Account: accounts[b.AccountId], Amount: b.OpeningBalance))
                .Concat(JobsRecords.JobLines(Data).Where(l => jobIds.Contains(l.Line.JobId.Value)).Select(l => (l.Account, l.Amount)))
                .ToList();
            Func<string, decimal> sum = classes => amounts
                .Where(a => classes.IndexOf(a.Account.Identifier?.FirstOrDefault() ?? ' ') >= 0)
                .Sum(a => a.Amount);
            var income = sum("48");
            var costs = sum("5");
            var expenses = sum("69");
            var summary = Record.Create<IJobSummary>(new Dictionary<string, object>
            {
                { "Id", job.Id },
                { "Name", job.Name },
                { "Identifier", job.Identifier },
                { "Joblevel", (int)job.Joblevel },
                { "IsActive", job.IsVisible },
                { "IsJobHeader", job.IsHeader },
                { "ParentJobId", job.ParentJobId },
                { "CurrentBalanceIncome", income },
                { "CurrentBalanceCosts", costs },
                { "CurrentBalanceExpenses", expenses },
                { "NetProfitLoss", income - costs - expenses },
            });
            var container = new BalancesJobContainer { JobSummary = summary, JobBalances = balances };
            return CompositeBuilder.Build<IBalancesJobContainer>(CompanyFile, null, container, false, out _);
        }

        public ICompositeObject<IBalancesJobContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IBalancesJobContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetBalancesJobContainer(id);
        }

        public ICompositeObject<IBalancesJobContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build<IBalancesJobContainer>(CompanyFile, objectSetVersions, new BalancesJobContainer { JobBalances = new List<IJobBalance>() }, false, out _);
        }

        /// <summary>
        /// The balances screen only shows figures; there is nothing to save.
        /// </summary>
        public bool ProcessContainer(IBalancesJobContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = new List<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IBalancesJobContainer container)
        {
        }
    }
}
