// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Applying a supplier debit (a bill with a negative total) to the supplier's open bills:
    /// saving adds each applied amount to what is paid on its bill and takes the total off the
    /// debit.
    /// </summary>
    public class ApplyToPurchaseContainerService : StandInService, IApplyToPurchaseContainerService
    {
        public ApplyToPurchaseContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ICompositeObject<IApplyToPurchaseContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ISettlePurchaseReturnEvent settlement)
        {
            var container = new ApplyToPurchaseContainer
            {
                SettlePurchaseReturnEvent = settlement,
                DiscountPrintList = new List<IPurchaseEvent>(),
                EventValidationRule = new List<IBusinessRuleDescriptor>(),
            };
            return CompositeBuilder.Build<IApplyToPurchaseContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// A new settlement of the debit with this id, for its supplier.
        /// </summary>
        public ICompositeObject<IApplyToPurchaseContainer> GetNewCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int linkPurchaseId)
        {
            var debit = Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, linkPurchaseId);
            if (debit == null)
            {
                return null;
            }
            var settlement = BankingEvents.NewEvent<ISettlePurchaseReturnEvent, ISettlePurchaseReturnEventLineBase>(Data, SetType.SettlePurchaseReturnEvent, null);
            settlement.PurchaseEventId = linkPurchaseId;
            Record.Set(settlement, "CardId", debit.CardId);
            return Composite(objectSetVersions, settlement);
        }

        public ICompositeObject<IApplyToPurchaseContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var settlement = Data.Get<ISettlePurchaseReturnEvent>(SetType.SettlePurchaseReturnEvent, id);
            return settlement == null ? null : Composite(objectSetVersions, settlement);
        }

        public ICompositeObject<IApplyToPurchaseContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var settlement = Data.Get<ISettlePurchaseReturnEvent>(SetType.SettlePurchaseReturnEvent, id);
            if (settlement == null)
            {
                return null;
            }
            Record.Set(settlement, "Id", 0);
            Record.Set(settlement, "EventId", BankingEvents.NextNumber(Data, SetType.SettlePurchaseReturnEvent));
            Record.Set(settlement, "IsReversal", true);
            foreach (var line in settlement.Lines)
            {
                line.Amount.Value = -line.Amount.Value;
            }
            return Composite(objectSetVersions, settlement);
        }

        public ICompositeObject<IApplyToPurchaseContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions) => Composite(objectSetVersions, null);

        public ICompositeObject<IApplyToPurchaseContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => Composite(objectSetVersions, null);

        private static IEnumerable<ISettlePurchaseReturnToPurchaseEventLine> Applied(ISettlePurchaseReturnEvent settlement)
        {
            return settlement.Lines.OfType<ISettlePurchaseReturnToPurchaseEventLine>().Where(l => (l.Amount?.Value ?? 0m) != 0m).ToList();
        }

        /// <summary>
        /// The settlement names its debit, applies something, no more than the debit holds, and no
        /// more to a bill than the bill owes.
        /// </summary>
        public IList<IValidationResult> Validate(ISettlePurchaseReturnEvent settlement)
        {
            var results = new List<IValidationResult>();
            var debit = settlement.PurchaseEventId.HasValue ? Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, settlement.PurchaseEventId.Value) : null;
            if (debit == null)
            {
                results.Add(ValidationFinding.Error(settlement, "PurchaseEventId", RuleCode.Required));
                return results;
            }
            var lines = Applied(settlement).ToList();
            if (lines.Count == 0)
            {
                results.Add(ValidationFinding.Error(settlement, "Lines", RuleCode.TooFewLines));
            }
            if (lines.Sum(l => l.Amount.Value) > -PurchaseEvents.BalanceDue(debit))
            {
                results.Add(ValidationFinding.Error(settlement, "Amount", RuleCode.AppliedMoreThanAvailable));
            }
            foreach (var line in lines)
            {
                var bill = Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, line.PurchaseEventId);
                if (bill == null || line.Amount.Value > PurchaseEvents.BalanceDue(bill))
                {
                    results.Add(ValidationFinding.Error(line, "Amount", RuleCode.AppliedMoreThanAvailable));
                }
            }
            return results;
        }

        public bool ProcessContainerApplyToPurchase(IApplyToPurchaseContainer container, out IEnumerable<IValidationResult> validationResults, out IApplyToPurchaseContainer outputContainer)
        {
            var settlement = container.SettlePurchaseReturnEvent;
            var results = settlement == null ? new List<IValidationResult>() : Validate(settlement);
            validationResults = results;
            outputContainer = null;
            if (settlement == null || results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            var saved = BankingEvents.Save(Data, SetType.SettlePurchaseReturnEvent, settlement);
            var lines = Applied(saved).ToList();
            foreach (var line in lines)
            {
                PurchaseSummaries.ApplyPayment(Data, SetType.PurchaseEvent, line.PurchaseEventId, line.Amount.Value);
            }
            PurchaseSummaries.ApplyPayment(Data, SetType.PurchaseEvent, saved.PurchaseEventId.Value, -lines.Sum(l => l.Amount.Value));
            outputContainer = new ApplyToPurchaseContainer
            {
                SettlePurchaseReturnEvent = saved,
                DiscountPrintList = new List<IPurchaseEvent>(),
                EventValidationRule = new List<IBusinessRuleDescriptor>(),
            };
            return true;
        }

        public bool ProcessContainer(IApplyToPurchaseContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainerApplyToPurchase(container, out warnings, out _);
        }

        public void ProcessContainer(IApplyToPurchaseContainer container)
        {
            ProcessContainerApplyToPurchase(container, out _, out _);
        }
    }
}
