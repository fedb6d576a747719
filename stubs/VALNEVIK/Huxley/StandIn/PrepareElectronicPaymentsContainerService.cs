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
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Electronic payments: the spend money entries grouped with electronic payments and not yet
    /// sent, and a new payment that sends the ticked ones from a bank account. Saving it marks
    /// them sent and gives back the bank file: in the direct credit format when that offered
    /// format is chosen, otherwise one line per payment (date, reference, payee, amount).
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
            var sent = new List<Tuple<ICashPaymentEvent, decimal>>();
            foreach (var line in payment.Lines.OfType<ICashPaymentEventElectronicPaymentFromCashPaymentLine>())
            {
                var source = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, line.CashPaymentEventId);
                Record.Set(source, nameof(ICashPaymentEvent.IsElectronicallyProcessed), true);
                Data.Save(SetType.CashPaymentEvent, source);
                sent.Add(Tuple.Create(source, line.Amount.Value));
                file.AppendLine(string.Join(",", payment.DateOccurred.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), source.EventId, source.Memo, line.Amount.Value.ToString("0.00", CultureInfo.InvariantCulture)));
            }
            var extension = (container.FileExtension ?? string.Empty).Replace(".", string.Empty);
            var directCredit = new PaymentsService(CompanyFile).GetBankFormatOptions(payment)
                .Any(f => f.Type == BankFileFormats.CEMTEXDirectCreditPayment && string.Equals(f.FileExtension, extension, StringComparison.OrdinalIgnoreCase));
            BankingEvents.Save(Data, SetType.CashPaymentEvent, payment);
            bankFileBuffer = Encoding.ASCII.GetBytes(directCredit ? DirectCreditFile(payment, sent) : file.ToString());
            return true;
        }

        /// <summary>
        /// A direct credit (ABA) file of 120-character records: the descriptive record (bank,
        /// user name and number, date), a detail record a payment (payee's BSB, account, amount in
        /// cents, name, reference, and the paying account as trace) and the file total record.
        /// </summary>
        private string DirectCreditFile(ICashPaymentEvent payment, List<Tuple<ICashPaymentEvent, decimal>> sent)
        {
            var details = Data.Get<IAccount>(SetType.AccountSet, payment.AccountId.Value).BankingDetails;
            var own = details.BankDetails;
            string Left(string value, int width) => (value ?? string.Empty).PadRight(width).Substring(0, width);
            string Right(string value, int width, char pad) => (value ?? string.Empty).PadLeft(width, pad).Substring(0, width);
            string Cents(decimal amount) => Right(((long)Math.Round(amount * 100m)).ToString(CultureInfo.InvariantCulture), 10, '0');

            var file = new StringBuilder();
            file.Append("0" + Left(null, 17) + "01" + Left(details.BankCode, 3) + Left(null, 7) + Left(details.CompanyTradingName, 26)
                + Right(details.DirectEntryUserId, 6, '0') + Left(payment.Memo, 12) + payment.DateOccurred.ToString("ddMMyy", CultureInfo.InvariantCulture) + Left(null, 40) + "\r\n");
            foreach (var entry in sent)
            {
                var source = entry.Item1;
                var payee = source.CardId.HasValue ? Data.Get<ISupplier>(CardService.Cards, source.CardId.Value)?.PaymentDetails?.BankDetails : null;
                file.Append("1" + Left(payee?.BankNumber, 7) + Right(payee?.AccountNumber, 9, ' ') + " 50" + Cents(entry.Item2) + Left(payee?.AccountName, 32)
                    + Left(source.EventId, 18) + Left(own?.BankNumber, 7) + Right(own?.AccountNumber, 9, ' ') + Left(details.CompanyTradingName, 16) + "00000000\r\n");
            }
            var total = sent.Sum(p => p.Item2);
            file.Append("7999-999" + Left(null, 12) + Cents(total) + Cents(total) + Cents(0m) + Left(null, 24)
                + Right(sent.Count.ToString(CultureInfo.InvariantCulture), 6, '0') + Left(null, 40) + "\r\n");
            return file.ToString();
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
