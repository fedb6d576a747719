// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Electronic payments: the spend money entries grouped with electronic payments and not yet
    /// sent, and a new payment that sends the ticked ones from a bank account. Saving it marks
    /// them sent and gives back the bank file (one line per payment: date, reference, payee,
    /// amount).
    /// </summary>
    public class PrepareElectronicPaymentsContainerService : StandInService, IPrepareElectronicPaymentsContainerService
    {
        public const string GroupWithElectronicPayments = "GroupWithElectronicPayments";

        public PrepareElectronicPaymentsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrepareElectronicPaymentsContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IPrepareElectronicPaymentsContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var payment = BankingEvents.NewEvent<ICashPaymentEvent, ICashPaymentEventLineBase>(Data, SetType.CashPaymentEvent, null);
            return Composite(objectSetVersions, payment, Waiting().ToList(), false);
        }

        public ICompositeObject<IPrepareElectronicPaymentsContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var payment = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, id);
            return payment == null ? null : Composite(objectSetVersions, payment, new List<IPrepareElectronicPaymentSummary>(), false);
        }

        public ICompositeObject<IPrepareElectronicPaymentsContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var payment = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, id);
            return payment == null ? null : Composite(objectSetVersions, payment, new List<IPrepareElectronicPaymentSummary>(), true);
        }

        /// <summary>
        /// The line that takes each selected entry (type, id, card id, amount) into the payment.
        /// </summary>
        public IDictionary<int, ICashPaymentEventElectronicPaymentLine> GetNewLinesBySelectedIds(List<Tuple<ElectronicPaymentTypes, int, int, decimal>> items)
        {
            var lines = new Dictionary<int, ICashPaymentEventElectronicPaymentLine>();
            foreach (var item in items.Where(i => i.Item1 == ElectronicPaymentTypes.SpendMoney))
            {
                var source = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, item.Item2);
                lines[item.Item2] = Record.Create<ICashPaymentEventElectronicPaymentFromCashPaymentLine>(new Dictionary<string, object>
                {
                    { nameof(ICashPaymentEventElectronicPaymentFromCashPaymentLine.CashPaymentEventId), item.Item2 },
                    { "AccountId", source?.AccountId ?? 0 },
                    { "Amount", BankingEvents.Amount(item.Item4) },
                    { "Description", source?.Memo },
                });
            }
            return lines;
        }

        public void StoreSelectedRowsToCompanyProperty(string newSelectedIdsString)
        {
            Data.SetProperty("ElectronicPaymentsSelectedRows", newSelectedIdsString);
        }

        /// <summary>
        /// The online payment provider is an outside service; its stand-in sends nothing.
        /// </summary>
        public PurplePayResponse OnlineProcess(string sessionToken, ICashPaymentEvent paymentEvent, DateTime bankProcessingDate, DateTime systemProcessingDate)
        {
            return new PurplePayResponse();
        }

        /// <summary>
        /// The payment is made from an account and sends at least one entry.
        /// </summary>
        public bool ProcessContainerCustom(IPrepareElectronicPaymentsContainer container, ref IEnumerable<IValidationResult> validationResults, ref byte[] bankFileBuffer)
        {
            var payment = container.CashPayment;
            var results = new List<IValidationResult>();
            if (!payment.AccountId.HasValue)
            {
                results.Add(ValidationFinding.Error(payment, nameof(ICashPaymentEvent.AccountId), RuleCode.Required));
            }
            if (!payment.Lines.Any())
            {
                results.Add(ValidationFinding.Error(payment, nameof(ICashPaymentEvent.Lines), RuleCode.NothingSelected));
            }
            validationResults = results;
            if (results.Any())
            {
                return false;
            }

            var file = new StringBuilder();
            foreach (var line in payment.Lines.OfType<ICashPaymentEventElectronicPaymentFromCashPaymentLine>())
            {
                var source = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, line.CashPaymentEventId);
                Record.Set(source, nameof(ICashPaymentEvent.IsElectronicallyProcessed), true);
                Data.Save(SetType.CashPaymentEvent, source);
                file.AppendLine(string.Join(",", payment.DateOccurred.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), source.EventId, source.Memo, line.Amount.Value.ToString("0.00", CultureInfo.InvariantCulture)));
            }
            BankingEvents.Save(Data, SetType.CashPaymentEvent, payment);
            bankFileBuffer = Encoding.ASCII.GetBytes(file.ToString());
            return true;
        }

        public void ProcessContainerCustom(IPrepareElectronicPaymentsContainer container, ref byte[] bankFileBuffer)
        {
            IEnumerable<IValidationResult> results = null;
            ProcessContainerCustom(container, ref results, ref bankFileBuffer);
        }

        public bool ProcessContainer(IPrepareElectronicPaymentsContainer container, out IEnumerable<IValidationResult> warnings)
        {
            IEnumerable<IValidationResult> results = null;
            byte[] buffer = null;
            var saved = ProcessContainerCustom(container, ref results, ref buffer);
            warnings = results;
            return saved;
        }

        public void ProcessContainer(IPrepareElectronicPaymentsContainer container)
        {
            ProcessContainer(container, out _);
        }

        private IEnumerable<IPrepareElectronicPaymentSummary> Waiting()
        {
            foreach (var payment in Data.List<ICashPaymentEvent>(SetType.CashPaymentEvent)
                .Where(p => !p.IsElectronicallyProcessed && p.Properties != null && p.Properties.TryGetValue(GroupWithElectronicPayments, out var flag) && flag.ToBool()))
            {
                yield return Record.Create<IPrepareElectronicPaymentSummary>(new Dictionary<string, object>
                {
                    { "Id", payment.Id },
                    { nameof(IPrepareElectronicPaymentSummary.EventIdentifier), payment.EventId },
                    { nameof(IPrepareElectronicPaymentSummary.Date), payment.DateOccurred },
                    { nameof(IPrepareElectronicPaymentSummary.CardId), payment.CardId ?? 0 },
                    { nameof(IPrepareElectronicPaymentSummary.CardName), payment.Memo },
                    { nameof(IPrepareElectronicPaymentSummary.ElectronicPaymentType), ElectronicPaymentTypes.SpendMoney },
                    { nameof(IPrepareElectronicPaymentSummary.Amount), PurchaseEvents.TotalAmount(payment) },
                });
            }
        }

        private ICompositeObject<IPrepareElectronicPaymentsContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ICashPaymentEvent payment, List<IPrepareElectronicPaymentSummary> summaries, bool isReversal)
        {
            var container = new PrepareElectronicPaymentsContainer { CashPayment = payment, PrepareElectronicPaymentSummaries = summaries, IsReversalMode = isReversal };
            return CompositeBuilder.Build<IPrepareElectronicPaymentsContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
