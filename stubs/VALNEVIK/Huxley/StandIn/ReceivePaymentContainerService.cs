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
using VALNEVIK.Huxley.ApplicationServices.Container.API.Base;
using VALNEVIK.Huxley.ApplicationServices.Container.SalesAU;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Receiving a customer's payment: a new payment for the card, checked (a customer, at least
    /// one invoice or order paid, none paid beyond what it owes) and stored; what each line pays is
    /// added to its invoice's or order's paid-to-date, so its balance due drops.
    /// </summary>
    public class ReceivePaymentContainerService : StandInService, IReceivePaymentContainerService, IReceivePaymentEventService
    {
        public ReceivePaymentContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ICompositeObject<IReceivePaymentContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, IReceivePaymentContainer container)
        {
            return container == null ? null : CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        internal IReceivePaymentEvent NewPayment(int? cardId)
        {
            return Record.Create<IReceivePaymentEvent>(new Dictionary<string, object>
            {
                { "CardId", cardId },
                { "DateOccurred", DateTime.Today },
                { "EventId", BankingEvents.NextNumber(Data, SetType.ReceivePayment) },
                { "IsNew", true },
                { "UID", Guid.NewGuid() },
                { "AllocatedAmount", BankingEvents.Amount(0m) },
                { "PaymentBankingDetails", GetNewPaymentDetails() },
                { "Lines", new List<IReceivePaymentEventLineBase>() },
            });
        }

        private ReceivePaymentContainer Container(IReceivePaymentEvent payment)
        {
            return new ReceivePaymentContainer
            {
                ReceivePayment = payment,
                NewPaymentDetails = GetNewPaymentDetails(),
                SettleSaleReturnEventList = new List<API.Entities.IBusinessEventBase>(),
                SaleDiscount = new List<API.Entities.IBusinessEventBase>(),
            };
        }

        public ICompositeObject<IReceivePaymentContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IReceivePaymentContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, Container(NewPayment(null)));
        }

        public ICompositeObject<IReceivePaymentContainer> GetNewContainerObjectForCard(IEnumerable<IObjectSetVersion> objectSetVersions, int cardId)
        {
            return Composite(objectSetVersions, Container(NewPayment(cardId)));
        }

        public ICompositeObject<IReceivePaymentContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var payment = Data.Get<IReceivePaymentEvent>(SetType.ReceivePayment, id);
            return payment == null ? null : Composite(objectSetVersions, Container(payment));
        }

        /// <summary>
        /// A new payment undoing a stored one: the same lines at the opposite amounts.
        /// </summary>
        public ICompositeObject<IReceivePaymentContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var payment = Data.Get<IReceivePaymentEvent>(SetType.ReceivePayment, id);
            if (payment == null)
            {
                return null;
            }
            Record.Set(payment, "Id", 0);
            Record.Set(payment, "EventId", BankingEvents.NextNumber(Data, SetType.ReceivePayment));
            Record.Set(payment, "IsReversal", true);
            Record.Set(payment, "IsNew", true);
            foreach (var line in payment.Lines)
            {
                line.Amount.Value = -line.Amount.Value;
                line.AmountForeign = -line.AmountForeign;
                line.GainLossAmount = -line.GainLossAmount;
            }
            return Composite(objectSetVersions, Container(payment));
        }

        public IList<IValidationResult> Validate(IReceivePaymentEvent payment)
        {
            var results = new List<IValidationResult>();
            if ((payment.CardId ?? 0) == 0)
            {
                results.Add(ValidationFinding.Error(payment, "CardId", RuleCode.Required));
            }
            var lines = payment.Lines.Where(l => (l.Amount?.Value ?? 0m) != 0m).ToList();
            if (lines.Count == 0)
            {
                results.Add(ValidationFinding.Error(payment, "Lines", RuleCode.TooFewLines));
            }
            foreach (var (line, setType, id, name) in Targets(lines))
            {
                var sale = Data.Get<object>(setType, id);
                if (sale == null)
                {
                    results.Add(ValidationFinding.Error(line, name, RuleCode.RecordMissing));
                }
                else if (PurchaseEvents.PaysMoreThanOwed(sale, line.Amount.Value, line.AmountForeign))
                {
                    results.Add(ValidationFinding.Error(line, "Amount", RuleCode.OutOfRange));
                }
            }
            return results;
        }

        /// <summary>
        /// What each line pays: an invoice, or a deposit on an order.
        /// </summary>
        private static IEnumerable<(IReceivePaymentEventLineBase Line, SetType SetType, int Id, string Name)> Targets(IEnumerable<IReceivePaymentEventLineBase> lines)
        {
            return lines.OfType<IReceivePaymentToSaleEventLine>().Select(l => ((IReceivePaymentEventLineBase)l, SetType.InvoiceItem, l.SaleEventId, "SaleEventId"))
                .Concat(lines.OfType<IReceivePaymentToSaleOrderLine>().Select(l => ((IReceivePaymentEventLineBase)l, SetType.SaleOrderItem, l.SaleOrderId, "SaleOrderId")));
        }

        private bool Receive(IReceivePaymentContainer container, out IList<IValidationResult> results, out int? savedId, out string savedEventId, out List<int> paidSales)
        {
            var payment = container.ReceivePayment;
            results = payment == null ? new List<IValidationResult>() : Validate(payment);
            savedId = null;
            savedEventId = null;
            paidSales = new List<int>();
            if (payment == null || results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            foreach (var (line, setType, id, _) in Targets(payment.Lines.Where(l => l.Amount.Value != 0m)))
            {
                PurchaseEvents.GainOrLoss(Data, line, PurchaseSummaries.ApplyPayment(Data, setType, id, line.Amount.Value, payment.DateOccurred, line.AmountForeign ?? 0m, payment.IsReversal ? line.Amount.Value - (line.GainLossAmount ?? 0m) : (decimal?)null));
                if (setType == SetType.InvoiceItem)
                {
                    paidSales.Add(id);
                }
            }
            Record.Set(payment, "IsNew", false);
            var saved = BankingEvents.Save(Data, SetType.ReceivePayment, payment);
            savedId = Record.Get<int>(saved, "Id");
            savedEventId = Record.Get<string>(saved, "EventId");
            return true;
        }

        public bool ProcessContainerRecPayment(IReceivePaymentContainer container, out IReceivePaymentContainerResultWithValidation result)
        {
            var ok = Receive(container, out var results, out var id, out var eventId, out var paid);
            result = Record.Create<IReceivePaymentContainerResultWithValidation>(new Dictionary<string, object>
            {
                { nameof(IReceivePaymentContainerResultWithValidation.ListOfSaleEventToPrint), paid },
                { nameof(IReceivePaymentContainerResultWithValidation.ValidationResults), results },
                { nameof(IReceivePaymentContainerResultWithValidation.SavedReceivePaymentId), id },
                { nameof(IReceivePaymentContainerResultWithValidation.SavedReceivePaymentEventId), eventId },
            });
            return ok;
        }

        public void ProcessContainerRecPayment(IReceivePaymentContainer container, out IReceivePaymentContainerResult result)
        {
            Receive(container, out var results, out var id, out var eventId, out var paid);
            StopOnError(results);
            result = Record.Create<IReceivePaymentContainerResult>(new Dictionary<string, object>
            {
                { nameof(IReceivePaymentContainerResult.ListOfSaleEventToPrint), paid },
                { nameof(IReceivePaymentContainerResult.SavedReceivePaymentId), id },
                { nameof(IReceivePaymentContainerResult.SavedReceivePaymentEventId), eventId },
            });
        }

        /// <summary>
        /// Applying credits goes through the same checks and bookkeeping as a payment.
        /// </summary>
        public bool ProcessContainerApplyToSale(IReceivePaymentContainer container, out IEnumerable<IValidationResult> validationResults)
        {
            var ok = Receive(container, out var results, out _, out _, out _);
            validationResults = results;
            return ok;
        }

        public void ProcessContainerApplyToSale(IReceivePaymentContainer container)
        {
            ProcessContainer(container);
        }

        public bool ProcessContainer(IReceivePaymentContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var ok = Receive(container, out var results, out _, out _, out _);
            warnings = results;
            return ok;
        }

        public void ProcessContainer(IReceivePaymentContainer container)
        {
            Receive(container, out var results, out _, out _, out _);
            StopOnError(results);
        }

        public IPaymentDetails GetNewPaymentDetails()
        {
            return Record.Create<IPaymentDetails>();
        }

        public IReceivePaymentToSaleEventLine GetNewSaleEventLine()
        {
            return PurchaseEvents.NewLine<IReceivePaymentToSaleEventLine>();
        }

        public IReceivePaymentToSaleOrderLine GetNewSaleOrderLine()
        {
            return PurchaseEvents.NewLine<IReceivePaymentToSaleOrderLine>();
        }
    }
}
