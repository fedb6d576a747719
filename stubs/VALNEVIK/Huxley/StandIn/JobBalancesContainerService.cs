// Business-layer stand-in.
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
    /// A job's opening balances and budgets, one of each for every profit and loss account; those
    /// never stored show 0.
    /// Only detail jobs take balances: a header job's come from the jobs below it (a balance on a
    /// header job is refused for the balance as a whole, as its wrapper maps no job property).
    /// </summary>
    public class JobBalancesContainerService : StandInService, IJobBalancesContainerService
    {
        public JobBalancesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IJobBalancesContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IJobBalancesContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var job = JobsRecords.Job(Data, id);
            if (job == null)
            {
                return null;
            }
            var stored = Data.List<IJobBalance>(SetType.JobBalance).Where(b => b.JobId == id).ToList();
            var storedBudgets = Data.List<IJobBudget>(SetType.JobBudget).Where(b => b.JobId == id).ToList();
            var accounts = Data.List<IAccount>(SetType.AccountSet)
                .Where(a => a.IsProfitAndLossAccount && !a.IsHeader)
                .OrderBy(a => a.Identifier)
                .ToList();
            return Build(objectSetVersions, new JobBalancesContainer
            {
                Job = job,
                JobBalances = accounts.Select(a => stored.FirstOrDefault(b => b.AccountId == a.Id) ?? NewBalance(id, a.Id)).ToList(),
                JobBudgets = accounts.Select(a => storedBudgets.FirstOrDefault(b => b.AccountId == a.Id) ?? NewBudget(id, a.Id)).ToList(),
            });
        }

        public ICompositeObject<IJobBalancesContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, new JobBalancesContainer { JobBalances = new List<IJobBalance>(), JobBudgets = new List<IJobBudget>() });
        }

        private ICompositeObject<IJobBalancesContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, JobBalancesContainer container)
        {
            return CompositeBuilder.Build<IJobBalancesContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private static IJobBalance NewBalance(int jobId, int accountId)
        {
            var balance = Record.Create<IJobBalance>();
            balance.JobId = jobId;
            balance.AccountId = accountId;
            return balance;
        }

        private static IJobBudget NewBudget(int jobId, int accountId)
        {
            return Record.Create<IJobBudget>(new Dictionary<string, object>
            {
                { "JobId", jobId },
                { "AccountId", accountId },
                { "Budget", Record.Create<IMutableAmount>() },
            });
        }

        public bool ProcessContainer(IJobBalancesContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(container).ToList();
            if (warnings.Any())
            {
                return false;
            }
            Save(container);
            return true;
        }

        public void ProcessContainer(IJobBalancesContainer container)
        {
            StopOnError(Validate(container));
            Save(container);
        }

        private IEnumerable<IValidationResult> Validate(IJobBalancesContainer container)
        {
            var rows = (container.JobBalances ?? Enumerable.Empty<IJobBalance>()).Select(b => (Row: (object)b, b.JobId, b.AccountId, Property: nameof(IJobBalance.OpeningBalance), Value: b.OpeningBalance))
                .Concat((container.JobBudgets ?? Enumerable.Empty<IJobBudget>()).Select(b => (Row: (object)b, b.JobId, b.AccountId, Property: nameof(IJobBudget.Budget), Value: b.Budget?.Value ?? 0m)));
            foreach (var row in rows)
            {
                // A header job keeps no balance or budget of its own: each row that gives it one is refused.
                var job = Data.Get<IJob>(SetType.JobItem, row.JobId);
                if (job == null || job.IsHeader && row.Value != 0m)
                {
                    yield return ValidationFinding.Error(row.Row, row.Property, RuleCode.NotAHeader);
                }
                var account = Data.Get<IAccount>(SetType.AccountSet, row.AccountId);
                if (account == null || !account.IsProfitAndLossAccount)
                {
                    yield return ValidationFinding.Error(row.Row, "AccountId", RuleCode.OutOfRange);
                }
            }
        }

        private void Save(IJobBalancesContainer container)
        {
            foreach (var balance in container.JobBalances ?? Enumerable.Empty<IJobBalance>())
            {
                if (balance.Id != 0 || balance.OpeningBalance != 0)
                {
                    Data.Save(SetType.JobBalance, balance);
                }
            }
            foreach (var budget in container.JobBudgets ?? Enumerable.Empty<IJobBudget>())
            {
                if (budget.Id != 0 || budget.Budget?.Value != 0)
                {
                    Data.Save(SetType.JobBudget, budget);
                }
            }
        }
    }
}
