// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A customer's open slips (chargeable, with something left to bill), and billing them: each
    /// billed amount is added to its slip's billed amount and units, one slip transaction records
    /// the lines billed, and an invoice to the customer sells them on a time-billing line each.
    /// </summary>
    public class TimeBillingInvoiceContainerService : StandInService, ITimeBillingInvoiceContainerService
    {
        public TimeBillingInvoiceContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ITimeBillingInvoiceContainer> GetFilteredList(IEnumerable<IObjectSetVersion> objectSetVersions, int customerId, int? providerCardId, int? jobId, bool allJobs, bool allEmployees)
        {
            var activities = Data.List<IActivity>(SetType.ActivityItem).ToDictionary(a => a.Id);
            var jobs = Data.List<IJob>(SetType.JobItem).ToDictionary(j => j.Id);
            var summaries = Data.List<IActivitySlip>(SetType.ActivitySlip)
                .Where(s => s.CustomerId == customerId
                    && activities.ContainsKey(s.ActivityId) && activities[s.ActivityId].Chargeable
                    && (allEmployees || s.ProviderCardId == providerCardId)
                    && (allJobs || s.JobId == jobId)
                    && JobsRecords.Billable(s) - s.AlreadyBilledAmount != 0)
                .OrderBy(s => s.Date).ThenBy(s => s.Id)
                .Select(s => Summary(s, activities[s.ActivityId], s.JobId.HasValue && jobs.ContainsKey(s.JobId.Value) ? jobs[s.JobId.Value] : null, JobsRecords.Card(Data, s.ProviderCardId), JobsRecords.Card(Data, s.CustomerId)))
                .ToList();
            var container = new TimeBillingInvoiceContainer { CustomerId = customerId, ActivitySlipSummaries = summaries };
            return CompositeBuilder.Build<ITimeBillingInvoiceContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private static IActivitySlipSummary Summary(IActivitySlip slip, IActivity activity, IJob job, ICard provider, ICard customer)
        {
            var left = JobsRecords.Billable(slip) - slip.AlreadyBilledAmount;
            return Record.Create<IActivitySlipSummary>(new Dictionary<string, object>
            {
                { "Id", slip.Id },
                { "ProviderCardId", slip.ProviderCardId },
                { "ProviderCardName", JobsRecords.CardName(provider) },
                { "CustomerName", JobsRecords.CardName(customer) },
                { "CustomerIdentifier", customer?.Identifier },
                { "Identifier", slip.EventId },
                { "Date", slip.Date },
                { "CustomerId", slip.CustomerId },
                { "ActivityId", slip.ActivityId },
                { "ActivityName", activity.Name },
                { "ActivityUnitType", activity.ActivityUnitType },
                { "UnitCount", slip.UnitCount },
                { "Notes", slip.Notes },
                { "AdjustmentCount", slip.AdjustmentCount },
                { "AdjustmentAmount", slip.AdjustmentAmount },
                { "AlreadyBilledCount", slip.AlreadyBilledCount },
                { "AlreadyBilledAmount", slip.AlreadyBilledAmount },
                { "Rate", slip.Rate },
                { "StartTime", slip.StartTime },
                { "EndTime", slip.EndTime },
                { "JobId", slip.JobId },
                { "JobIdentifier", job?.Identifier },
                { "Job", job?.Name },
                { "Actual", JobsRecords.Billable(slip) },
                { "Billed", slip.AlreadyBilledAmount },
                { "WorkInProgress", (decimal?)left },
                { "BillInDollar", left },
                { "Tax", activity.SoldTaxCodeId ?? 0 },
            });
        }

        public ICompositeObject<ITimeBillingInvoiceContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build<ITimeBillingInvoiceContainer>(CompanyFile, objectSetVersions, new TimeBillingInvoiceContainer { ActivitySlipSummaries = new List<IActivitySlipSummary>() }, false, out _);
        }

        public bool ProcessContainer(ITimeBillingInvoiceContainer container, out IEnumerable<IValidationResult> warnings, ref IActivitySlipTransaction activitySlipTransaction)
        {
            warnings = Validate(container);
            if (warnings.Any())
            {
                return false;
            }
            activitySlipTransaction = Bill(container);
            return true;
        }

        public void ProcessContainer(ITimeBillingInvoiceContainer container, ref IActivitySlipTransaction activitySlipTransaction)
        {
            StopOnError(Validate(container));
            activitySlipTransaction = Bill(container);
        }

        public bool ProcessContainer(ITimeBillingInvoiceContainer container, out IEnumerable<IValidationResult> warnings)
        {
            IActivitySlipTransaction transaction = null;
            return ProcessContainer(container, out warnings, ref transaction);
        }

        public void ProcessContainer(ITimeBillingInvoiceContainer container)
        {
            IActivitySlipTransaction transaction = null;
            ProcessContainer(container, ref transaction);
        }

        /// <summary>
        /// Something must be billed, to a customer, and no slip for more than it has left to bill.
        /// </summary>
        private List<IValidationResult> Validate(ITimeBillingInvoiceContainer container)
        {
            var results = new List<IValidationResult>();
            var summaries = (container.ActivitySlipSummaries ?? Enumerable.Empty<IActivitySlipSummary>()).ToList();
            if (container.CustomerId <= 0 || !summaries.Any(s => s.BillInDollar != 0))
            {
                results.Add(ValidationFinding.Error(summaries.FirstOrDefault(), nameof(IActivitySlipSummary.BillInDollar), RuleCode.NothingToBill));
            }
            foreach (var summary in summaries.Where(s => s.BillInDollar != 0))
            {
                var slip = Data.Get<IActivitySlip>(SetType.ActivitySlip, summary.Id);
                if (slip == null || slip.CustomerId != container.CustomerId || summary.BillInDollar > JobsRecords.Billable(slip) - slip.AlreadyBilledAmount)
                {
                    results.Add(ValidationFinding.Error(summary, nameof(IActivitySlipSummary.BillInDollar), RuleCode.OutOfRange));
                }
            }
            return results;
        }

        private IActivitySlipTransaction Bill(ITimeBillingInvoiceContainer container)
        {
            var transaction = Record.Create<IActivitySlipTransaction>();
            transaction.CustomerId = container.CustomerId;
            transaction.ActivitySlipTransactionDate = DateTime.Today;
            var lines = new List<IActivitySlipTransactionLine>();
            var saleLines = new List<ISaleEventLineBase>();
            foreach (var summary in container.ActivitySlipSummaries.Where(s => s.BillInDollar != 0))
            {
                var slip = Data.Get<IActivitySlip>(SetType.ActivitySlip, summary.Id);
                var units = slip.Rate != 0 ? Math.Round(summary.BillInDollar / slip.Rate, 2, MidpointRounding.AwayFromZero) : slip.UnitCount + slip.AdjustmentCount - slip.AlreadyBilledCount;
                slip.AlreadyBilledAmount += summary.BillInDollar;
                slip.AlreadyBilledCount += units;
                Data.Save(SetType.ActivitySlip, slip);
                lines.Add(Record.Create<IActivitySlipTransactionLine>(new Dictionary<string, object>
                {
                    { "ActivitySlipId", slip.Id },
                    { "Amount", summary.BillInDollar },
                    { "Units", units },
                }));
                saleLines.Add(SaleLine(slip, summary.BillInDollar, units, transaction.ActivitySlipTransactionDate.Value));
            }
            Record.Set(transaction, "Lines", lines);
            var id = Data.Save(SetType.ActivitySlipTransaction, transaction);
            Record.Set(transaction, "Id", id);
            foreach (var line in lines)
            {
                line.ActivitySlipTransactionId = id;
            }
            Data.Save(SetType.ActivitySlipTransaction, transaction);
            SaveInvoice(container.CustomerId, id, saleLines);
            return transaction;
        }

        /// <summary>
        /// A time-billing line selling the billed part of a slip: its activity, to the activity's
        /// income account, taxed at the activity's sold tax code on the invoice's date.
        /// </summary>
        private ISaleEventTimeBillingLine SaleLine(IActivitySlip slip, decimal amount, decimal units, DateTime invoiceDate)
        {
            var activity = Data.Get<IActivity>(SetType.ActivityItem, slip.ActivityId);
            var line = PurchaseEvents.NewLine<ISaleEventTimeBillingLine>();
            line.ActivityId = slip.ActivityId;
            line.AccountId = activity.IncomeAccountId;
            line.JobId = slip.JobId;
            line.Date = slip.Date;
            line.Description = activity.Name;
            line.UnitCount = units;
            line.UnitAmount.Value = slip.Rate;
            line.Amount.Value = amount;
            BankingTax.SetTax(line, activity.SoldTaxCodeId.HasValue ? TaxService.Codes(Data).FirstOrDefault(t => t.Id == activity.SoldTaxCodeId.Value) : null, true, null, invoiceDate);
            return line;
        }

        /// <summary>
        /// Stores the invoice as the sales store theirs, with the figures the customer's balance
        /// is worked out from.
        /// </summary>
        private void SaveInvoice(int customerId, int transactionId, List<ISaleEventLineBase> lines)
        {
            var sale = SaleContainerService.NewSale<ISaleEvent, ISaleEventLineBase>(Data, IdentifierSequenceEventType.Sale);
            sale.CardId = customerId;
            sale.ActivitySlipTransactionId = transactionId;
            Record.Set(sale, "Lines", lines);
            Record.Set(sale, "Number", Record.Get<string>(sale, "EventId"));
            Record.Set(sale, "Date", Record.Get<DateTime>(sale, "DateOccurred"));
            Record.Set(sale, "DueDate", Record.Get<DateTime>(sale, "DateOccurred"));
            Record.Set(sale, "BalanceDue", PurchaseEvents.BalanceDue(sale));
            Data.Save(SetType.InvoiceItem, sale);
        }
    }
}
