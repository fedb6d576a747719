// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.MSuper;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The pay superannuation screen: a stored super payment (or a new one for this month) and the
    /// super owed on recorded pays, not reversed, that no super payment has paid (a reversed one
    /// pays nothing): each super expense line of the
    /// pay (worked out by its category when the pay was recorded), to the employee's fund. Saving turns the lines in ToPay into the payment's lines (its amount is
    /// their sum), stores it numbered in the cheque series of the account it is paid from and sends it (a reversal none) as a batch to the clearing house stand-in, which keeps
    /// the batch for the manage payments screen. The clearing house is not reachable, so it gives
    /// no reasons for refused batches.
    /// </summary>
    public class PaySuperannuationContainerService : StandInContainerService<IPaySuperannuationContainer>, IPaySuperannuationContainerService
    {
        public PaySuperannuationContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPaySuperannuationContainer> ProcessContainerWithReset(IPaySuperannuationContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> validationResults)
        {
            if (!ProcessContainer(container, out validationResults))
            {
                return null;
            }
            var next = LoadNew();
            next.BatchPayment = container.BatchPayment;
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, next, false, out _);
        }

        public ICompositeObject<IPaySuperannuationContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var container = Load(id);
            if (container == null)
            {
                return null;
            }
            var reversal = Record.Copy(container.PaySuperannuationEvent);
            Record.Set(reversal, "Id", 0);
            Record.Set(reversal, "EventId", null);
            Record.Set(reversal, nameof(IPaySuperannuationEvent.IsReversal), true);
            foreach (var line in Record.Get<IList<IPaySuperannuationEventLine>>(reversal, "Lines"))
            {
                var amount = Record.Get<IMutableAmount>(line, "Amount");
                amount.Value = -amount.Value;
            }
            container.PaySuperannuationEvent = reversal;
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// The journal the payment would post: the super liability accounts debited, the account
        /// paid from credited with the total.
        /// </summary>
        public IJournalTransaction RecapJournalTransaction(IPaySuperannuationContainer container)
        {
            var payment = container.PaySuperannuationEvent;
            var lines = container.ToPay.Select(l => PayEmployeeTemplateContainerService.JournalLine(l.AccountId, l.Amount.Value, false)).ToList();
            lines.Add(PayEmployeeTemplateContainerService.JournalLine(payment.AccountId, container.ToPay.Sum(l => l.Amount.Value), true));
            return Record.Create<IJournalTransaction>(new Dictionary<string, object>
            {
                { nameof(IJournalTransaction.DateOccurred), (DateTime?)payment.DateOccurred },
                { nameof(IJournalTransaction.Description), payment.Memo },
                { nameof(IJournalTransaction.JournalLines), lines },
            });
        }

        public ISuperBatchPayment AuthorisePayment(ISuperBatchPayment batchPayment)
        {
            batchPayment.IsAuthorised = true;
            batchPayment.Status = new BatchPaymentStatus { Code = (int)BatchPaymentStatusCode.None, DefaultMessage = "Authorised" };
            var stored = Data.Find<IBatchPaymentProjection>(SetType.SuperBatchPayment, b => b.BatchPaymentId == batchPayment.BatchPaymentId);
            if (stored != null)
            {
                stored.Status = batchPayment.Status;
                Data.Save(SetType.SuperBatchPayment, stored);
            }
            return batchPayment;
        }

        public void GetSuperServiceBatchValidationError(IGetBatchValidationContainer containerToFetchValidation)
        {
            containerToFetchValidation.ValidationErrors = new List<string>();
        }

        protected override IPaySuperannuationContainer Load(int? id)
        {
            var payment = id.HasValue ? Data.Get<IPaySuperannuationEvent>(SetType.PaySuperannuationEvent, id.Value) : null;
            if (id.HasValue && payment == null)
            {
                return null;
            }
            var today = DateTime.Today;
            return new PaySuperannuationContainer
            {
                PaySuperannuationEvent = payment ?? Record.Create<IPaySuperannuationEvent>(new Dictionary<string, object>
                {
                    { nameof(IPaySuperannuationEvent.DateOccurred), today },
                    { nameof(IPaySuperannuationEvent.DatedFrom), new DateTime(today.Year, today.Month, 1) },
                    { nameof(IPaySuperannuationEvent.DatedTo), today },
                    { "Lines", new List<IPaySuperannuationEventLine>() },
                }),
                Liabilities = Unpaid(),
            };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var container = (IPaySuperannuationContainer)entity;
            if (container.PaySuperannuationEvent.AccountId == null)
            {
                yield return ValidationFinding.Error(container.PaySuperannuationEvent, nameof(IPaySuperannuationEvent.AccountId), RuleCode.Required);
            }
            var lines = Record.Get<IList<IPaySuperannuationEventLine>>(container.PaySuperannuationEvent, "Lines");
            if ((lines == null || lines.Count == 0) && container.ToPay.Count == 0)
            {
                yield return ValidationFinding.Error(container.PaySuperannuationEvent, string.Empty, RuleCode.Required);
            }
        }

        protected override void Save(IPaySuperannuationContainer container)
        {
            var payment = container.PaySuperannuationEvent;
            var lines = Record.Get<IList<IPaySuperannuationEventLine>>(payment, "Lines") ?? new List<IPaySuperannuationEventLine>();
            foreach (var line in container.ToPay)
            {
                lines.Add(line);
            }
            Record.Set(payment, "Lines", lines);
            container.ToPay.Clear();
            var stored = BankingEvents.Save(Data, SetType.PaySuperannuationEvent, payment);
            container.PaySuperannuationEvent = stored;
            if (stored.IsReversal)
            {
                return;
            }
            var batch = Record.Create<IBatchPaymentProjection>(new Dictionary<string, object>
            {
                { nameof(IBatchPaymentProjection.BusinessEventId), stored.Id },
                { nameof(IBatchPaymentProjection.DateOccurred), stored.DateOccurred },
                { nameof(IBatchPaymentProjection.EventIdentifier), stored.EventId },
                { nameof(IBatchPaymentProjection.EmployeeCount), lines.Select(l => Record.Get<int>(l, "CardId")).Distinct().Count() },
                { nameof(IBatchPaymentProjection.Memo), stored.Memo },
                { nameof(IBatchPaymentProjection.Amount), stored.Amount.Value },
                { nameof(IBatchPaymentProjection.BatchPaymentId), Guid.NewGuid().ToString("N") },
                { nameof(IBatchPaymentProjection.Status), new BatchPaymentStatus { Code = (int)BatchPaymentStatusCode.None, DefaultMessage = "Awaiting authorisation" } },
            });
            Data.Save(SetType.SuperBatchPayment, batch);
            container.BatchPayment = Record.Create<ISuperBatchPayment>(new Dictionary<string, object>
            {
                { nameof(ISuperBatchPayment.BatchPaymentId), batch.BatchPaymentId },
                { nameof(ISuperBatchPayment.BusinessEventId), stored.Id },
                { nameof(ISuperBatchPayment.Amount), batch.Amount },
                { nameof(ISuperBatchPayment.Status), batch.Status },
            });
        }

        private IList<IPaySuperannuationEventLine> Unpaid()
        {
            var paid = new HashSet<(int, int)>(Data.List<IPaySuperannuationEvent>(SetType.PaySuperannuationEvent)
                .SelectMany(e => (Record.Get<IList<IPaySuperannuationEventLine>>(e, "Lines") ?? new List<IPaySuperannuationEventLine>())
                    .Select(l => (Key: (l.EmployeePaymentEventId, Record.Get<int>(l, "PayrollCategoryId")), Count: e.IsReversal ? -1 : 1)))
                .GroupBy(p => p.Key)
                .Where(g => g.Sum(p => p.Count) > 0)
                .Select(g => g.Key));
            var owed = new List<IPaySuperannuationEventLine>();
            foreach (var payment in PayRunCalculation.StandingPays(Data))
            {
                var fundId = PayRunCalculation.Details(Data, payment.CardId ?? 0)?.SuperannuationFundId ?? 0;
                foreach (var super in payment.Lines.OfType<IEmployeePaymentEventSuperannuationExpenseLine>()
                    .Where(l => l.Amount.Value != 0m && !paid.Contains((payment.Id, l.SuperannuationExpensePayrollCategoryId))))
                {
                    owed.Add(Record.Create<IPaySuperannuationEventLine>(new Dictionary<string, object>
                    {
                        { nameof(IPaySuperannuationEventLine.AccountId), super.AccountId },
                        { nameof(IPaySuperannuationEventLine.SuperannuationFundId), fundId },
                        { nameof(IPaySuperannuationEventLine.EmployeePaymentEventId), payment.Id },
                        { "PayrollCategoryId", super.SuperannuationExpensePayrollCategoryId },
                        { "CardId", payment.CardId ?? 0 },
                        { "DateOccurred", payment.DateOccurred },
                        { nameof(IPaySuperannuationEventLine.Amount), BankingEvents.Amount(super.Amount.Value) },
                    }));
                }
            }
            return owed;
        }
    }
}
