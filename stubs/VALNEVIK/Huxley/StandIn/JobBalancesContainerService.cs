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
    /// A job's opening balances, one for each profit and loss account; those never stored show 0.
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
            var balances = Data.List<IAccount>(SetType.AccountSet)
                .Where(a => a.IsProfitAndLossAccount && !a.IsHeader)
                .OrderBy(a => a.Identifier)
                .Select(a => stored.FirstOrDefault(b => b.AccountId == a.Id) ?? NewBalance(id, a.Id))
                .ToList();
            return Build(objectSetVersions, new JobBalancesContainer { Job = job, JobBalances = balances });
        }

        public ICompositeObject<IJobBalancesContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, new JobBalancesContainer { JobBalances = new List<IJobBalance>() });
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
            if (Validate(container).Any())
            {
                throw new InvalidOperationException("The job balances break their rules and were not saved.");
            }
            Save(container);
        }

        private IEnumerable<IValidationResult> Validate(IJobBalancesContainer container)
        {
            foreach (var balance in container.JobBalances ?? Enumerable.Empty<IJobBalance>())
            {
                var job = Data.Get<IJob>(SetType.JobItem, balance.JobId);
                if (job == null || job.IsHeader)
                {
                    yield return JobsRecords.Result(balance, null, JobsRecords.NotAHeader);
                }
                var account = Data.Get<IAccount>(SetType.AccountSet, balance.AccountId);
                if (account == null || !account.IsProfitAndLossAccount)
                {
                    yield return JobsRecords.Result(balance, "AccountId", JobsRecords.OutOfRange);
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
        }
    }
}
