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

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Applying a customer's credit (an invoice paid beyond its total, or a negative invoice) to
    /// the customer's open invoices. What is applied may exceed neither the credit left nor what an
    /// invoice owes; once stored, it is added to each invoice's paid-to-date and taken off the
    /// credit's.
    /// </summary>
    public class ApplyToSaleContainerService : StandInContainerService<IApplyToSaleContainer>, IApplyToSaleContainerService, ISettleSaleReturnEventService
    {
        public ApplyToSaleContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// A new application of the credit invoice with the id.
        /// </summary>
        protected override IApplyToSaleContainer Load(int? id)
        {
            var credit = id.HasValue ? Data.Get<ISaleEvent>(SetType.InvoiceItem, id.Value) : null;
            if (id.HasValue && credit == null)
            {
                return null;
            }
            return new ApplyToSaleContainer
            {
                SettleSaleReturnEvent = Record.Create<ISettleSaleReturnEvent>(new Dictionary<string, object>
                {
                    { "CardId", credit?.CardId },
                    { "SaleEventId", credit == null ? (int?)null : credit.Id },
                    { "DateOccurred", DateTime.Today },
                    { "EventId", BankingEvents.NextNumber(Data, SetType.SettleSaleReturn) },
                    { "IsNew", true },
                    { "AllocatedAmount", BankingEvents.Amount(0m) },
                    { "Lines", new List<ISettleSaleReturnEventLineBase>() },
                }),
            };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var settlement = (entity as IApplyToSaleContainer)?.SettleSaleReturnEvent;
            if (settlement == null)
            {
                yield break;
            }
            var credit = Data.Get<object>(SetType.InvoiceItem, settlement.SaleEventId ?? 0);
            var lines = settlement.Lines.OfType<ISettleSaleReturnToSaleEventLine>().Where(l => l.Amount.Value != 0m).ToList();
            if (credit == null)
            {
                yield return ValidationFinding.Error(settlement, "SaleEventId", RuleCode.RecordMissing);
                yield break;
            }
            if (lines.Count == 0)
            {
                yield return ValidationFinding.Error(settlement, "Lines", RuleCode.TooFewLines);
            }
            if (lines.Sum(l => l.Amount.Value) > -PurchaseEvents.BalanceDue(credit))
            {
                yield return ValidationFinding.Error(settlement, "Lines", RuleCode.OutOfRange);
            }
            foreach (var line in lines)
            {
                var sale = Data.Get<object>(SetType.InvoiceItem, line.SaleEventId);
                if (sale == null || line.Amount.Value > PurchaseEvents.BalanceDue(sale))
                {
                    yield return ValidationFinding.Error(line, "Amount", RuleCode.OutOfRange);
                }
            }
        }

        protected override void Save(IApplyToSaleContainer container)
        {
            var settlement = container.SettleSaleReturnEvent;
            var total = 0m;
            foreach (var line in settlement.Lines.OfType<ISettleSaleReturnToSaleEventLine>().Where(l => l.Amount.Value != 0m))
            {
                Pay(line.SaleEventId, line.Amount.Value, settlement.DateOccurred);
                total += line.Amount.Value;
            }
            Pay(settlement.SaleEventId.Value, -total, settlement.DateOccurred);
            Record.Set(settlement, "IsNew", false);
            BankingEvents.Save(Data, SetType.SettleSaleReturn, settlement);
        }

        private void Pay(int saleId, decimal amount, DateTime date)
        {
            PurchaseSummaries.ApplyPayment(Data, SetType.InvoiceItem, saleId, amount, date);
        }

        public ISettleSaleReturnToSaleEventLine GetNewSaleEventLine()
        {
            var line = PurchaseEvents.NewLine<ISettleSaleReturnToSaleEventLine>();
            Record.Set(line, "IsNew", true);
            return line;
        }
    }
}
