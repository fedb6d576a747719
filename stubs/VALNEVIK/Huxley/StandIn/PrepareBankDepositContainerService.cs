// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Bank deposits: the receipts waiting in the undeposited funds account (each with the
    /// deposit line that takes it out of there) and a new deposit; saving the deposit moves the
    /// ticked receipts' money into the bank account, and its reversal, a new deposit with its
    /// lines negated, moves it back.
    /// </summary>
    public class PrepareBankDepositContainerService : StandInService, IPrepareBankDepositContainerService
    {
        private readonly List<int> _selected = new List<int>();

        public PrepareBankDepositContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrepareBankDepositContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IPrepareBankDepositContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var deposit = BankingEvents.NewEvent<ICashReceiptEvent, ICashReceiptEventLineBase>(Data, SetType.CashReceiptEvent, null);
            return Composite(objectSetVersions, deposit, Waiting().ToList());
        }

        public ICompositeObject<IPrepareBankDepositContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var deposit = Data.Get<ICashReceiptEvent>(SetType.CashReceiptEvent, id);
            return deposit == null ? null : Composite(objectSetVersions, deposit, new List<IPrepareBankDepositSummary>());
        }

        public ICompositeObject<IPrepareBankDepositContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var deposit = Data.Get<ICashReceiptEvent>(SetType.CashReceiptEvent, id);
            if (deposit == null)
            {
                return null;
            }
            Record.Set(deposit, "Id", 0);
            Record.Set(deposit, "EventId", BankingEvents.NextNumber(Data, SetType.CashReceiptEvent));
            Record.Set(deposit, "IsReversal", true);
            PurchaseEvents.ReverseLines(deposit);
            return Composite(objectSetVersions, deposit, new List<IPrepareBankDepositSummary>());
        }

        /// <summary>
        /// Remembers which receipts the user ticked.
        /// </summary>
        public void SavedSelectedItemIds(IList<int> list)
        {
            _selected.Clear();
            _selected.AddRange(list);
        }

        /// <summary>
        /// A deposit goes into an account and takes at least one receipt.
        /// </summary>
        public bool ProcessContainer(IPrepareBankDepositContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var deposit = container.CashReceiptEvent;
            var results = new List<IValidationResult>();
            if (!deposit.AccountId.HasValue)
            {
                results.Add(ValidationFinding.Error(deposit, nameof(ICashReceiptEvent.AccountId), RuleCode.Required));
            }
            if (!deposit.Lines.Any())
            {
                results.Add(ValidationFinding.Error(deposit, nameof(ICashReceiptEvent.Lines), RuleCode.NothingSelected));
            }
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            BankingEvents.Save(Data, SetType.CashReceiptEvent, deposit);
            return true;
        }

        public void ProcessContainer(IPrepareBankDepositContainer container)
        {
            ProcessContainer(container, out _);
        }

        /// <summary>
        /// Receipts and customer payments paid into the undeposited funds linked account (a
        /// customer payment with no account goes there) that no deposit has taken yet, or whose
        /// deposits a reversal has netted to zero.
        /// </summary>
        private IEnumerable<IPrepareBankDepositSummary> Waiting()
        {
            var undeposited = Ledger.DefaultAccount(Data, DefaultAccountSettingType.BankAccountUndepositedFunds);
            if (undeposited == 0)
            {
                return Enumerable.Empty<IPrepareBankDepositSummary>();
            }
            var receipts = Data.List<ICashReceiptEvent>(SetType.CashReceiptEvent).ToList();
            var depositLines = receipts.SelectMany(r => r.Lines).ToList();
            decimal Net(IEnumerable<object> lines) => lines.Sum(l => Record.Get<IMutableAmount>(l, "Amount")?.Value ?? 0m);
            var deposited = depositLines.OfType<ICashReceiptEventBankDepositFromCashReceiptLine>().GroupBy(l => l.CashReceiptEventId).Where(g => Net(g) != 0).Select(g => g.Key).ToList();
            var depositedPayments = depositLines.OfType<ICashReceiptEventBankDepositFromReceivePaymentLine>().GroupBy(l => l.ReceivePaymentEventId).Where(g => Net(g) != 0).Select(g => g.Key).ToList();
            var waitingReceipts = receipts.Where(r => r.AccountId == undeposited && !deposited.Contains(r.Id))
                .Select(r => Summary(r, undeposited, Record.Create<ICashReceiptEventBankDepositFromCashReceiptLine>(new Dictionary<string, object> { { nameof(ICashReceiptEventBankDepositFromCashReceiptLine.CashReceiptEventId), (int?)r.Id } })));
            var waitingPayments = Data.List<IReceivePaymentEvent>(SetType.ReceivePayment).Where(p => (p.AccountId ?? undeposited) == undeposited && !depositedPayments.Contains(p.Id))
                .Select(p => Summary(p, undeposited, Record.Create<ICashReceiptEventBankDepositFromReceivePaymentLine>(new Dictionary<string, object> { { nameof(ICashReceiptEventBankDepositFromReceivePaymentLine.ReceivePaymentEventId), (int?)p.Id } })));
            return waitingReceipts.Concat(waitingPayments).ToList();
        }

        /// <summary>
        /// The row of a waiting receipt, with the deposit line that takes its amount out of
        /// undeposited funds.
        /// </summary>
        private IPrepareBankDepositSummary Summary(IBusinessEventBase receipt, int undeposited, ICashReceiptEventBankDepositLine line)
        {
            var amount = PurchaseEvents.TotalAmount(receipt);
            Record.Set(line, "AccountId", undeposited);
            Record.Set(line, "Amount", BankingEvents.Amount(amount));
            Record.Set(line, "Description", receipt.Memo);
            return Record.Create<IPrepareBankDepositSummary>(new Dictionary<string, object>
            {
                { "Id", receipt.Id },
                { nameof(IPrepareBankDepositSummary.EventIdentifier), receipt.EventId },
                { nameof(IPrepareBankDepositSummary.Date), receipt.DateOccurred },
                { nameof(IPrepareBankDepositSummary.Memo), receipt.Memo },
                { nameof(IPrepareBankDepositSummary.Amount), amount },
                { nameof(IPrepareBankDepositSummary.Checked), _selected.Contains(receipt.Id) },
                { nameof(IPrepareBankDepositSummary.NewDepositLine), line },
            });
        }

        private ICompositeObject<IPrepareBankDepositContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ICashReceiptEvent deposit, List<IPrepareBankDepositSummary> summaries)
        {
            var container = new PrepareBankDepositContainer { CashReceiptEvent = deposit, PrepareBankDepositSummaries = summaries };
            return CompositeBuilder.Build<IPrepareBankDepositContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
