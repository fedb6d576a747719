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
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Electronic payments: the payments waiting to be sent (spend money and bill payments grouped
    /// with electronic payments, pays paid electronically, liability payments paid from the
    /// electronic clearing account), and a new payment that sends the ticked ones from a bank
    /// account; each of its lines takes its payment back out of the account it was paid from.
    /// Saving it numbers it in the cheque series of the account it is paid from, marks them sent (its reversal, a new payment
    /// with its lines negated, marks them waiting again) and gives back the bank file: in the direct credit format when
    /// that offered format is chosen, otherwise one line per payment to an account (date,
    /// reference, payee, amount). A waiting payment's id is its record's id offset by its kind, so
    /// that the ids of the four kinds stay apart.
    /// </summary>
    public class PrepareElectronicPaymentsContainerService : StandInService, IPrepareElectronicPaymentsContainerService
    {
        public const string GroupWithElectronicPayments = "GroupWithElectronicPayments";

        private const int KindOffset = 100000000;

        private static readonly (ElectronicPaymentTypes Type, SetType Set)[] Kinds =
        {
            (ElectronicPaymentTypes.SpendMoney, SetType.CashPaymentEvent),
            (ElectronicPaymentTypes.SupplierPayment, SetType.PayBillEvent),
            (ElectronicPaymentTypes.WagePayment, SetType.EmployeePaymentEvent),
            (ElectronicPaymentTypes.PaySuperannuation, SetType.PayLiabilityEvent),
        };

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
            Record.Set(payment, "EventId", null);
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
            if (payment == null)
            {
                return null;
            }
            Record.Set(payment, "Id", 0);
            Record.Set(payment, "EventId", null);
            Record.Set(payment, "IsReversal", true);
            PurchaseEvents.ReverseLines(payment);
            return Composite(objectSetVersions, payment, new List<IPrepareElectronicPaymentSummary>(), true);
        }

        /// <summary>
        /// The line that takes each selected entry (type, id, card id, amount) into the payment.
        /// </summary>
        public IDictionary<int, ICashPaymentEventElectronicPaymentLine> GetNewLinesBySelectedIds(List<Tuple<ElectronicPaymentTypes, int, int, decimal>> items)
        {
            var lines = new Dictionary<int, ICashPaymentEventElectronicPaymentLine>();
            foreach (var item in items)
            {
                var id = item.Item2 - (int)item.Item1 * KindOffset;
                var source = Data.Get<IBaseTransferEvent>(Kinds.Single(k => k.Type == item.Item1).Set, id);
                var values = new Dictionary<string, object>
                {
                    { "AccountId", source?.AccountId ?? 0 },
                    { "Amount", BankingEvents.Amount(item.Item4) },
                    { "Description", source?.Memo },
                };
                switch (item.Item1)
                {
                    case ElectronicPaymentTypes.SupplierPayment:
                        values[nameof(ICashPaymentEventElectronicPaymentFromPayBillLine.PayBillEventId)] = id;
                        lines[item.Item2] = Record.Create<ICashPaymentEventElectronicPaymentFromPayBillLine>(values);
                        break;
                    case ElectronicPaymentTypes.WagePayment:
                        values[nameof(ICashPaymentEventElectronicPaymentFromEmployeePaymentLine.EmployeePaymentEventId)] = id;
                        lines[item.Item2] = Record.Create<ICashPaymentEventElectronicPaymentFromEmployeePaymentLine>(values);
                        break;
                    case ElectronicPaymentTypes.PaySuperannuation:
                        values[nameof(ICashPaymentEventElectronicPaymentFromPayLiabilityLine.PayLiabilityEventId)] = id;
                        lines[item.Item2] = Record.Create<ICashPaymentEventElectronicPaymentFromPayLiabilityLine>(values);
                        break;
                    default:
                        values[nameof(ICashPaymentEventElectronicPaymentFromCashPaymentLine.CashPaymentEventId)] = id;
                        lines[item.Item2] = Record.Create<ICashPaymentEventElectronicPaymentFromCashPaymentLine>(values);
                        break;
                }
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
            var sent = new List<Tuple<IBaseTransferEvent, decimal, IBankingDetails>>();
            foreach (var line in payment.Lines.OfType<ICashPaymentEventElectronicPaymentLine>())
            {
                var (set, id) = Source(line);
                var source = Data.Get<IBaseTransferEvent>(set, id);
                Record.Set(source, nameof(ICashPaymentEvent.IsElectronicallyProcessed), !payment.IsReversal);
                Data.Save(set, source);
                // A pay goes to each bank account its allocations give a share, in key order; a
                // bill payment (or a pay with no share worked out) goes whole to the supplier's or
                // the first allocation's account.
                var shares = (source as IEmployeePaymentEvent)?.EmployeePaymentEventAllocations.OrderBy(a => a.Key).Select(a => a.Value)
                    .Where(a => a.CalculatedAmount != 0).Select(a => Tuple.Create(source, payment.IsReversal ? -a.CalculatedAmount : a.CalculatedAmount, a.BankingDetails)).ToList();
                sent.AddRange(shares?.Count > 0 ? shares : new[] { Tuple.Create(source, line.Amount.Value, Payee(source)) }.ToList());
            }
            foreach (var entry in sent)
            {
                file.AppendLine(string.Join(",", payment.DateOccurred.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), entry.Item1.EventId, entry.Item1.Memo, entry.Item2.ToString("0.00", CultureInfo.InvariantCulture)));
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
        /// user name and number, date), a detail record a payment to an account (payee's BSB,
        /// account, a credit or, for a negative amount, a debit in cents, name, reference, and the
        /// paying account as trace) and the file total record (net, credit and debit totals).
        /// </summary>
        private string DirectCreditFile(ICashPaymentEvent payment, List<Tuple<IBaseTransferEvent, decimal, IBankingDetails>> sent)
        {
            var details = Data.Get<IAccount>(SetType.AccountSet, payment.AccountId.Value).BankingDetails;
            var own = details.BankDetails;
            string Left(string value, int width) => (value ?? string.Empty).PadRight(width).Substring(0, width);
            string Right(string value, int width, char pad) => (value ?? string.Empty).PadLeft(width, pad).Substring(0, width);
            string Cents(decimal amount) => Right(((long)Math.Round(Math.Abs(amount) * 100m)).ToString(CultureInfo.InvariantCulture), 10, '0');

            var file = new StringBuilder();
            file.Append("0" + Left(null, 17) + "01" + Left(details.BankCode, 3) + Left(null, 7) + Left(details.CompanyTradingName, 26)
                + Right(details.DirectEntryUserId, 6, '0') + Left(payment.Memo, 12) + payment.DateOccurred.ToString("ddMMyy", CultureInfo.InvariantCulture) + Left(null, 40) + "\r\n");
            foreach (var entry in sent)
            {
                var source = entry.Item1;
                var payee = entry.Item3;
                file.Append("1" + Left(payee?.BankNumber, 7) + Right(payee?.AccountNumber, 9, ' ') + (entry.Item2 < 0 ? " 13" : " 50") + Cents(entry.Item2) + Left(payee?.AccountName, 32)
                    + Left(source.EventId, 18) + Left(own?.BankNumber, 7) + Right(own?.AccountNumber, 9, ' ') + Left(details.CompanyTradingName, 16) + "00000000\r\n");
            }
            var total = sent.Sum(p => p.Item2);
            file.Append("7999-999" + Left(null, 12) + Cents(total) + Cents(sent.Where(p => p.Item2 > 0).Sum(p => p.Item2)) + Cents(sent.Where(p => p.Item2 < 0).Sum(p => p.Item2)) + Left(null, 24)
                + Right(sent.Count.ToString(CultureInfo.InvariantCulture), 6, '0') + Left(null, 40) + "\r\n");
            return file.ToString();
        }

        private IBankingDetails Payee(IBaseTransferEvent source)
        {
            return (source as IEmployeePaymentEvent)?.EmployeePaymentEventAllocations.OrderBy(a => a.Key).FirstOrDefault().Value?.BankingDetails
                ?? (source.CardId.HasValue ? Data.Get<ISupplier>(CardService.Cards, source.CardId.Value)?.PaymentDetails?.BankDetails : null);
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
            var electronic = Ledger.DefaultAccount(Data, DefaultAccountSettingType.Electronic);
            foreach (var (type, set) in Kinds)
            {
                foreach (var payment in Data.List<IBaseTransferEvent>(set).Where(p => !Record.Get<bool>(p, nameof(ICashPaymentEvent.IsElectronicallyProcessed)) && IsWaiting(type, p, electronic)))
                {
                    var card = Data.Get<ICard>(CardService.Cards, payment.CardId ?? 0);
                    yield return Record.Create<IPrepareElectronicPaymentSummary>(new Dictionary<string, object>
                    {
                        { "Id", (int)type * KindOffset + payment.Id },
                        { nameof(IPrepareElectronicPaymentSummary.EventIdentifier), payment.EventId },
                        { nameof(IPrepareElectronicPaymentSummary.Date), payment.DateOccurred },
                        { nameof(IPrepareElectronicPaymentSummary.CardId), payment.CardId ?? 0 },
                        { nameof(IPrepareElectronicPaymentSummary.CardName), card == null ? payment.Memo : CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName) },
                        { nameof(IPrepareElectronicPaymentSummary.ElectronicPaymentType), type },
                        { nameof(IPrepareElectronicPaymentSummary.Amount), type == ElectronicPaymentTypes.SpendMoney ? PurchaseEvents.TotalAmount(payment) : payment.Amount.Value },
                    });
                }
            }
        }

        /// <summary>
        /// Spend money and bill payments wait when grouped with electronic payments, pays when paid
        /// electronically, liability payments when paid from the electronic clearing account.
        /// </summary>
        private static bool IsWaiting(ElectronicPaymentTypes type, IBaseTransferEvent payment, int electronicAccountId)
        {
            switch (type)
            {
                case ElectronicPaymentTypes.WagePayment:
                    return ((IEmployeePaymentEvent)payment).PaymentMethod == PaymentMethodEmployee.ElectronicPayment;
                case ElectronicPaymentTypes.PaySuperannuation:
                    return payment.AccountId == electronicAccountId;
                default:
                    return IsGrouped(payment);
            }
        }

        /// <summary>
        /// Whether Group with Electronic Payments is ticked on the payment: a bank file pays it, not a cheque.
        /// </summary>
        internal static bool IsGrouped(IBaseTransferEvent payment) => payment.Properties != null && payment.Properties.TryGetValue(GroupWithElectronicPayments, out var flag) && flag.ToBool();

        /// <summary>
        /// The set and id of the payment a line of the batch sends.
        /// </summary>
        private static (SetType Set, int Id) Source(ICashPaymentEventElectronicPaymentLine line)
        {
            switch (line)
            {
                case ICashPaymentEventElectronicPaymentFromPayBillLine bill:
                    return (SetType.PayBillEvent, bill.PayBillEventId);
                case ICashPaymentEventElectronicPaymentFromEmployeePaymentLine pay:
                    return (SetType.EmployeePaymentEvent, pay.EmployeePaymentEventId);
                case ICashPaymentEventElectronicPaymentFromPayLiabilityLine liability:
                    return (SetType.PayLiabilityEvent, liability.PayLiabilityEventId);
                default:
                    return (SetType.CashPaymentEvent, ((ICashPaymentEventElectronicPaymentFromCashPaymentLine)line).CashPaymentEventId);
            }
        }

        private ICompositeObject<IPrepareElectronicPaymentsContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ICashPaymentEvent payment, List<IPrepareElectronicPaymentSummary> summaries, bool isReversal)
        {
            var container = new PrepareElectronicPaymentsContainer { CashPayment = payment, PrepareElectronicPaymentSummaries = summaries, IsReversalMode = isReversal };
            return CompositeBuilder.Build<IPrepareElectronicPaymentsContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
