// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Paying bills: a new payment out of an account, the supplier's open bills and orders to
    /// apply it to, and saving it, which adds each applied amount to what is paid on its bill or
    /// order; and a stored payment read back.
    /// </summary>
    public class PayBillContainerService : StandInService, IPayBillContainerService, IIntPayBillEventService
    {
        public PayBillContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ICompositeObject<IPayBillContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, IPayBillEvent payBill)
        {
            var discounts = PurchaseSummaries.Purchases(Data).Where(p => p.Type != PurchaseRegisterType.Quote)
                .Select(p => PurchaseSummaries.Discount(p.Purchase, p.Type)).ToList();
            var container = new PayBillContainer
            {
                PayBill = payBill,
                DiscountPrintList = new List<IPurchaseEvent>(),
                EventValidationRule = new List<IBusinessRuleDescriptor>(),
                PurchaseEventDiscounts = discounts.Where(d => d.PurchaseType == PurchaseRegisterType.Bill).ToList(),
                PurchaseOrderDiscounts = discounts.Where(d => d.PurchaseType == PurchaseRegisterType.Order).ToList(),
            };
            return CompositeBuilder.Build<IPayBillContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IPayBillContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetNewPayBillContainerObject(objectSetVersions, null);
        }

        public ICompositeObject<IPayBillContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetNewPayBillContainerObject(objectSetVersions, null);
        }

        public ICompositeObject<IPayBillContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetPayBillContainerObjectById(objectSetVersions, id, null);
        }

        public ICompositeObject<IPayBillContainer> GetNewPayBillContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId)
        {
            return Composite(objectSetVersions, BankingEvents.NewEvent<IPayBillEvent, IPayBillEventLineBase>(Data, SetType.PayBillEvent, accountId));
        }

        public ICompositeObject<IPayBillContainer> GetPayBillContainerObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, int? accountId)
        {
            var payBill = Data.Get<IPayBillEvent>(SetType.PayBillEvent, id);
            return payBill == null ? null : Composite(objectSetVersions, payBill);
        }

        public IBaseTransferEvent GetItemById(int id) => Data.Get<IPayBillEvent>(SetType.PayBillEvent, id);

        /// <summary>
        /// A new payment taking back the stored one: the same lines at the opposite amounts.
        /// </summary>
        public ICompositeObject<IPayBillContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var payBill = Data.Get<IPayBillEvent>(SetType.PayBillEvent, id);
            if (payBill == null)
            {
                return null;
            }
            Record.Set(payBill, "Id", 0);
            Record.Set(payBill, "EventId", BankingEvents.NextNumber(Data, SetType.PayBillEvent, payBill.AccountId));
            Record.Set(payBill, "IsReversal", true);
            foreach (var line in payBill.Lines)
            {
                line.Amount.Value = -line.Amount.Value;
                line.AmountForeign = -line.AmountForeign;
                line.GainLossAmount = -line.GainLossAmount;
            }
            return Composite(objectSetVersions, payBill);
        }

        /// <summary>
        /// A payment is made out of an account to a supplier, is applied to at least one bill or
        /// order, and applies no more to a bill or order than is owed on it.
        /// </summary>
        public static IList<IValidationResult> Validate(CompanyFileData data, IPayBillEvent payBill)
        {
            var results = new List<IValidationResult>();
            if ((payBill.AccountId ?? 0) == 0)
            {
                results.Add(ValidationFinding.Error(payBill, "AccountId", RuleCode.Required));
            }
            if ((payBill.CardId ?? 0) == 0)
            {
                results.Add(ValidationFinding.Error(payBill, "CardId", RuleCode.Required));
            }
            var lines = payBill.Lines.Where(l => (l.Amount?.Value ?? 0m) != 0m).ToList();
            if (lines.Count == 0)
            {
                results.Add(ValidationFinding.Error(payBill, "Lines", RuleCode.TooFewLines));
            }
            foreach (var line in lines)
            {
                var (setType, id) = Target(line);
                var purchase = data.Get<object>(setType, id);
                if (purchase != null && !payBill.IsReversal && PurchaseEvents.PaysMoreThanOwed(purchase, line.Amount.Value, line.AmountForeign))
                {
                    results.Add(ValidationFinding.Error(line, "Amount", RuleCode.AppliedMoreThanOwed));
                }
            }
            return results;
        }

        private static (SetType SetType, int Id) Target(IPayBillEventLineBase line)
        {
            return line is IPayBillToPurchaseOrderLine order
                ? (SetType.PurchaseOrder, order.PurchaseOrderId)
                : (SetType.PurchaseEvent, (line as IPayBillToPurchaseEventLine)?.PurchaseEventId ?? 0);
        }

        public bool ProcessContainerPayBill(IPayBillContainer container, out IEnumerable<IValidationResult> validationResults, out IPayBillContainer savedContainer)
        {
            var payBill = container.PayBill;
            var results = Validate(Data, payBill);
            validationResults = results;
            savedContainer = null;
            if (results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            foreach (var line in payBill.Lines.Where(l => (l.Amount?.Value ?? 0m) != 0m))
            {
                var (setType, id) = Target(line);
                PurchaseEvents.GainOrLoss(Data, line, PurchaseSummaries.ApplyPayment(Data, setType, id, line.Amount.Value, null, line.AmountForeign ?? 0m, payBill.IsReversal ? line.Amount.Value - (line.GainLossAmount ?? 0m) : (decimal?)null));
            }
            var saved = BankingEvents.Save(Data, SetType.PayBillEvent, payBill);
            savedContainer = new PayBillContainer
            {
                PayBill = saved,
                DiscountPrintList = new List<IPurchaseEvent>(),
                EventValidationRule = new List<IBusinessRuleDescriptor>(),
            };
            return true;
        }

        public void ProcessContainerPayBill(IPayBillContainer container, out IPayBillContainer savedContainer)
        {
            ProcessContainerPayBill(container, out IEnumerable<IValidationResult> _, out savedContainer);
        }

        public bool ProcessContainer(IPayBillContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainerPayBill(container, out warnings, out _);
        }

        public void ProcessContainer(IPayBillContainer container)
        {
            ProcessContainerPayBill(container, out _);
        }

        /// <summary>
        /// What the supplier still owes on its bills, as the summaries the screen lists.
        /// </summary>
        public void InitBaseBusinessEventSummary(bool includeClosedLines, int cardId, bool isReversal, int accountId, out IEnumerable<IBaseBusinessEventSummary> summaries, out decimal outstandingAmount, out decimal totalAmountDue, out string lastEventIdRead)
        {
            var open = PurchaseSummaries.OpenDiscounts(Data, cardId, includeClosedLines).Where(d => d.PurchaseType == PurchaseRegisterType.Bill).ToList();
            summaries = new List<IBaseBusinessEventSummary>();
            outstandingAmount = open.Sum(d => d.BalanceDue);
            totalAmountDue = outstandingAmount;
            lastEventIdRead = open.Select(d => d.EventId).LastOrDefault();
        }

        /// <summary>
        /// The supplier's bills and orders to pay, each with a new payment line for it, in the
        /// same order.
        /// </summary>
        public void InjectPayBillLine(bool includeClosedLines, int cardId, out IEnumerable<IPurchaseDiscountSummary> results, out IEnumerable<IPayBillToPurchaseEventLine> eventLines, out IEnumerable<IPayBillToPurchaseOrderLine> orderLines)
        {
            var summaries = PurchaseSummaries.OpenDiscounts(Data, cardId, includeClosedLines);
            results = summaries;
            eventLines = summaries.Where(s => s.PurchaseType == PurchaseRegisterType.Bill).Select(s => PurchaseEvents.NewLine<IPayBillToPurchaseEventLine>()).ToList();
            orderLines = summaries.Where(s => s.PurchaseType == PurchaseRegisterType.Order).Select(s => PurchaseEvents.NewLine<IPayBillToPurchaseOrderLine>()).ToList();
        }

        /// <summary>
        /// Settles each of the supplier's debits against its open bills, oldest first, as the apply
        /// to purchase screen would; true when anything was applied.
        /// </summary>
        public bool AutoApplyToPurchaseDebit(int cardId, DateTime dateOccurred)
        {
            var applying = new ApplyToPurchaseContainerService(CompanyFile);
            var applied = false;
            foreach (var debit in Bills(cardId).Where(b => PurchaseEvents.BalanceDue(b) < 0m).ToList())
            {
                var available = -PurchaseEvents.BalanceDue(debit);
                var lines = new List<ISettlePurchaseReturnEventLineBase>();
                foreach (var bill in Bills(cardId).Where(b => PurchaseEvents.BalanceDue(b) > 0m && available > 0m))
                {
                    var amount = Math.Min(available, PurchaseEvents.BalanceDue(bill));
                    available -= amount;
                    lines.Add(Record.Create<ISettlePurchaseReturnToPurchaseEventLine>(new Dictionary<string, object>
                    {
                        { nameof(ISettlePurchaseReturnToPurchaseEventLine.PurchaseEventId), bill.Id },
                        { "Amount", BankingEvents.Amount(amount) },
                    }));
                }
                var settlement = Record.Create<ISettlePurchaseReturnEvent>(new Dictionary<string, object>
                {
                    { nameof(ISettlePurchaseReturnEvent.PurchaseEventId), (int?)debit.Id },
                    { "CardId", (int?)cardId },
                    { "DateOccurred", dateOccurred },
                    { nameof(ISettlePurchaseReturnEvent.Lines), lines },
                });
                applied |= lines.Count > 0 && applying.ProcessContainerApplyToPurchase(new ApplyToPurchaseContainer { SettlePurchaseReturnEvent = settlement }, out _, out _);
            }
            return applied;
        }

        private IEnumerable<IPurchaseEvent> Bills(int cardId)
        {
            return Data.List<IPurchaseEvent>(SetType.PurchaseEvent).Where(b => b.CardId == cardId).OrderBy(b => b.DateOccurred).ThenBy(b => b.Id);
        }
    }
}
