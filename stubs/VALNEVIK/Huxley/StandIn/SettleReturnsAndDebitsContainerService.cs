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
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Receiving a supplier's refund of a debit (a bill whose balance is below zero). A new refund
    /// has one line for the whole debit (a foreign one's in its currency); it may not be more than
    /// the debit, and once stored it is counted as paid on the bill, which brings the bill's
    /// balance back toward zero.
    /// </summary>
    public class SettleReturnsAndDebitsContainerService : StandInContainerService<ISettleReturnsAndDebitsContainer>, ISettleReturnsAndDebitsContainerService, IReceiveRefundEventService, IIntReceiveRefundEventService
    {
        public SettleReturnsAndDebitsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ISettleReturnsAndDebitsContainer Load(int? id)
        {
            var refund = id.HasValue ? Data.Get<IReceiveRefundEvent>(SetType.ReceiveRefund, id.Value) : null;
            return id.HasValue && refund == null ? null : new SettleReturnsAndDebitsContainer { ReceiveRefundEvent = refund };
        }

        public ICompositeObject<ISettleReturnsAndDebitsContainer> GetNewCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int linkPurchaseId)
        {
            var debit = Data.Get<object>(SetType.PurchaseEvent, linkPurchaseId);
            if (debit == null)
            {
                return null;
            }
            var line = GetNewEventLine();
            line.PurchaseEventId = linkPurchaseId;
            line.Amount.Value = -PurchaseEvents.BalanceDue(debit);
            line.AmountForeign = -PurchaseEvents.BalanceDueForeign(debit);
            var refund = Record.Create<IReceiveRefundEvent>(new Dictionary<string, object>
            {
                { "CardId", Record.Get<int?>(debit, "CardId") },
                // A foreign debit's refund is in its currency, at its rate.
                { "ForeignCurrencyId", Record.Get<int?>(debit, "ForeignCurrencyId") },
                { "ForeignCurrencyCode", Record.Get<string>(debit, "ForeignCurrencyCode") },
                { "CurrencyExchangeRate", Record.Get<decimal?>(debit, "CurrencyExchangeRate") },
                { "DateOccurred", DateTime.Today },
                { "EventId", BankingEvents.NextNumber(Data, SetType.ReceiveRefund) },
                { "IsNew", true },
                { "AllocatedAmount", BankingEvents.Amount(0m) },
                { "PaymentBankingDetails", GetNewPaymentDetails() },
                { "Lines", new List<IReceiveRefundForPurchaseEventLine> { line } },
            });
            return CompositeBuilder.Build<ISettleReturnsAndDebitsContainer>(CompanyFile, objectSetVersions, new SettleReturnsAndDebitsContainer { ReceiveRefundEvent = refund }, false, out _);
        }

        /// <summary>
        /// A new refund undoing a stored one: the same lines at the opposite amounts.
        /// </summary>
        public ICompositeObject<ISettleReturnsAndDebitsContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var container = Load(id);
            if (container == null)
            {
                return null;
            }
            var refund = container.ReceiveRefundEvent;
            Record.Set(refund, "Id", 0);
            Record.Set(refund, "IsReversal", true);
            Record.Set(refund, "EventId", BankingEvents.NextNumber(Data, SetType.ReceiveRefund));
            foreach (var line in refund.Lines)
            {
                line.Amount.Value = -line.Amount.Value;
                line.AmountForeign = -line.AmountForeign;
                line.GainLossAmount = -line.GainLossAmount;
            }
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var refund = (entity as ISettleReturnsAndDebitsContainer)?.ReceiveRefundEvent;
            if (refund == null)
            {
                yield break;
            }
            if ((refund.CardId ?? 0) == 0)
            {
                yield return ValidationFinding.Error(refund, "CardId", RuleCode.Required);
            }
            foreach (var line in refund.Lines)
            {
                var debit = Data.Get<object>(SetType.PurchaseEvent, line.PurchaseEventId);
                if (debit == null)
                {
                    yield return ValidationFinding.Error(line, "PurchaseEventId", RuleCode.RecordMissing);
                }
                else if (!refund.IsReversal && (line.Amount.Value <= 0m || PurchaseEvents.PaysMoreThanOwed(debit, line.Amount.Value, line.AmountForeign, -1m)))
                {
                    yield return ValidationFinding.Error(line, "Amount", RuleCode.OutOfRange);
                }
            }
        }

        protected override void Save(ISettleReturnsAndDebitsContainer container)
        {
            var refund = container.ReceiveRefundEvent;
            foreach (var line in refund.Lines)
            {
                // A foreign debit takes its own local value of what is refunded; what the refund's
                // rate makes of it differs by the gain or loss.
                PurchaseEvents.GainOrLoss(Data, line, -PurchaseSummaries.ApplyPayment(Data, SetType.PurchaseEvent, line.PurchaseEventId, -line.Amount.Value, null, -line.AmountForeign ?? 0m, refund.IsReversal ? (line.GainLossAmount ?? 0m) - line.Amount.Value : (decimal?)null));
            }
            Record.Set(refund, "IsNew", false);
            BankingEvents.Save(Data, SetType.ReceiveRefund, refund);
        }

        public IReceiveRefundForPurchaseEventLine GetNewEventLine()
        {
            var line = PurchaseEvents.NewLine<IReceiveRefundForPurchaseEventLine>();
            Record.Set(line, "IsNew", true);
            return line;
        }

        public IPaymentDetails GetNewPaymentDetails()
        {
            return Record.Create<IPaymentDetails>();
        }
    }
}
