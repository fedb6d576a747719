// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What the job and time-billing services share: rule descriptors, the job tree, and the figures
    /// worked out from stored activity slips.
    /// </summary>
    public static class JobsRecords
    {
        public static IBusinessRuleDescriptor Rule(string propertyName)
        {
            return Record.Create<IBusinessRuleDescriptor>(new Dictionary<string, object>
            {
                { "PropertyName", propertyName },
                { "IsServerIndependent", true },
            });
        }

        /// <summary>
        /// Results for the given properties only, or for all when none are named.
        /// </summary>
        public static IEnumerable<IValidationResult> Only(IEnumerable<IValidationResult> results, IEnumerable<string> propertyNames)
        {
            var names = propertyNames?.ToList();
            return names == null || names.Count == 0 ? results.ToList() : results.Where(r => names.Contains(r.PropertyName)).ToList();
        }

        /// <summary>
        /// The stored jobs, each with its children and its level in the tree, parents before their
        /// children.
        /// </summary>
        public static List<IJob> Jobs(CompanyFileData data)
        {
            var jobs = data.List<IJob>(SetType.JobItem).ToList();
            var ordered = new List<IJob>();
            foreach (var job in jobs.Where(j => j.ParentJobId == null || jobs.All(p => p.Id != j.ParentJobId)).OrderBy(j => j.Identifier))
            {
                AddTree(job, jobs, 1, ordered);
            }
            return ordered;
        }

        private static void AddTree(IJob job, List<IJob> jobs, short level, List<IJob> ordered)
        {
            var children = jobs.Where(j => j.ParentJobId == job.Id).OrderBy(j => j.Identifier).ToList();
            job.Children = children.Select(c => c.Id).ToList();
            job.Joblevel = level;
            ordered.Add(job);
            foreach (var child in children)
            {
                AddTree(child, jobs, (short)(level + 1), ordered);
            }
        }

        public static IJob Job(CompanyFileData data, int id)
        {
            return Jobs(data).FirstOrDefault(j => j.Id == id);
        }

        /// <summary>
        /// The job and every job below it.
        /// </summary>
        public static IEnumerable<int> JobAndDescendants(List<IJob> jobs, int jobId)
        {
            yield return jobId;
            foreach (var child in jobs.Where(j => j.ParentJobId == jobId))
            {
                foreach (var id in JobAndDescendants(jobs, child.Id))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// The posted ledger lines assigned to a job, each counted on the natural side of its
        /// account (so an expense debit and an income credit both count up).
        /// </summary>
        public static IEnumerable<(Ledger.Line Line, IAccount Account, decimal Amount)> JobLines(CompanyFileData data)
        {
            var accounts = data.List<IAccount>(SetType.AccountSet).ToDictionary(a => a.Id);
            foreach (var line in Ledger.Lines(data).Where(l => l.JobId.HasValue))
            {
                if (accounts.TryGetValue(line.AccountId, out var account))
                {
                    yield return (line, account, line.IsCredit == account.IsCredit ? line.Amount : -line.Amount);
                }
            }
        }

        /// <summary>
        /// The fiscal year a date falls in: the year in which its fiscal year ends.
        /// </summary>
        public static int FiscalYear(DateTime date, int lastFiscalMonth)
        {
            return lastFiscalMonth >= 12 || date.Month <= lastFiscalMonth ? date.Year : date.Year + 1;
        }

        public static int LastFiscalMonth(CompanyFileData data)
        {
            var properties = data.Single<IAccountingProperties>(SetType.AccountingProperties);
            return properties == null || properties.LastFiscalMonth == 0 ? 12 : properties.LastFiscalMonth;
        }

        /// <summary>
        /// What a slip bills: its units at its rate plus the adjustment.
        /// </summary>
        public static decimal Billable(IActivitySlip slip)
        {
            return Math.Round(slip.UnitCount * slip.Rate + slip.AdjustmentAmount, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// An activity's registers for a fiscal year, month by month: the units of its slips, what
        /// they bill (sales), and their units at the provider's cost per hour (cost of sales).
        /// </summary>
        public static ITimeBillingTaskRegisters Registers(CompanyFileData data, int activityId, int year)
        {
            var lastFiscalMonth = LastFiscalMonth(data);
            var slips = data.List<IActivitySlip>(SetType.ActivitySlip)
                .Where(s => s.ActivityId == activityId && FiscalYear(s.Date, lastFiscalMonth) == year)
                .ToList();
            var registers = new List<ITimeBillingTaskRegister>();
            for (var month = 1; month <= 12; month++)
            {
                var inMonth = slips.Where(s => s.Date.Month == month).ToList();
                registers.Add(Record.Create<ITimeBillingTaskRegister>(new Dictionary<string, object>
                {
                    { "Month", month },
                    { "Units", inMonth.Sum(s => s.UnitCount) },
                    { "Sales", inMonth.Sum(Billable) },
                    { "CostOfSales", inMonth.Sum(s => s.UnitCount * CostPerHour(data, s.ProviderCardId)) },
                }));
            }
            return Record.Create<ITimeBillingTaskRegisters>(new Dictionary<string, object>
            {
                { "Id", activityId * 10000 + year },
                { "TimeBillingTaskId", activityId },
                { "Year", year },
                { "Registers", registers },
            });
        }

        /// <summary>
        /// A card's cost per hour: a supplier's from its buying details, an employee's from its
        /// payroll details; 0 for other cards or none stored.
        /// </summary>
        public static decimal CostPerHour(CompanyFileData data, int cardId)
        {
            return CardRate(data, cardId, true);
        }

        /// <summary>
        /// The hourly rate a card bills at: a customer's from its selling details, a supplier's
        /// from its buying details, an employee's from its payroll details.
        /// </summary>
        public static decimal BillingRate(CompanyFileData data, int cardId)
        {
            return CardRate(data, cardId, false);
        }

        /// <summary>
        /// The stored card, or null when there is none with the id.
        /// </summary>
        public static ICard Card(CompanyFileData data, int? cardId)
        {
            return cardId.HasValue ? data.Get<ICard>(CardService.Cards, cardId.Value) : null;
        }

        /// <summary>
        /// The name a card is listed under; null when there is no such card.
        /// </summary>
        public static string CardName(ICard card)
        {
            return card == null ? null : CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName);
        }

        private static decimal CardRate(CompanyFileData data, int cardId, bool cost)
        {
            var card = data.Get<ICard>(CardService.Cards, cardId);
            if (card is ICustomer customer)
            {
                return cost ? 0m : customer.SellingDetails?.BillingRate?.Value ?? 0m;
            }
            if (card is ISupplier supplier)
            {
                return (cost ? supplier.BuyingDetails?.CostPerHour : supplier.BuyingDetails?.BillingRate)?.Value ?? 0m;
            }
            var payroll = card is IEmployee
                ? data.Find<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem, d => Record.Get<int>(d, "CardId") == cardId)
                : null;
            return payroll == null ? 0m : cost ? payroll.CostPerHour : payroll.BillingRate;
        }

        /// <summary>
        /// The next slip number after the highest numeric one stored, six digits wide.
        /// </summary>
        public static string NextSlipNumber(CompanyFileData data)
        {
            var highest = data.List<IActivitySlip>(SetType.ActivitySlip)
                .Select(s => int.TryParse(s.EventId, out var number) ? number : 0)
                .DefaultIfEmpty(0).Max();
            return (highest + 1).ToString("000000");
        }
    }
}
