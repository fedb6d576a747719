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

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Historical sales: invoices of one line (the amount owed and its tax) made before the company
    /// file was started, numbered and stored with the other invoices so they count in the
    /// customer's balance. One needs a customer and an amount.
    /// </summary>
    public class HistoricalSaleContainerService : StandInContainerService<IHistoricalSaleContainer>, IHistoricalSaleContainerService
    {
        public HistoricalSaleContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IHistoricalSaleContainer Load(int? id)
        {
            if (id.HasValue)
            {
                var stored = Data.Get<ISaleEvent>(SetType.InvoiceItem, id.Value);
                return stored == null || !stored.IsHistorical ? null : new HistoricalSaleContainer { HistoricalSale = stored };
            }
            var sale = SaleContainerService.NewSale<ISaleEvent, ISaleEventLineBase>(Data, IdentifierSequenceEventType.Sale);
            Record.Set(sale, "IsHistorical", true);
            Record.Set(sale, "IsNew", true);
            sale.Lines.Add(PurchaseEvents.NewLine<ISaleEventHistoricalLine>());
            return new HistoricalSaleContainer { HistoricalSale = sale };
        }

        public ICompositeObject<IHistoricalSaleContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var container = Load(id);
            if (container == null)
            {
                return null;
            }
            PurchaseEvents.Reverse(container.HistoricalSale, SalesNumbering.Next(Data, IdentifierSequenceEventType.Sale));
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var sale = (entity as IHistoricalSaleContainer)?.HistoricalSale;
            if (sale == null)
            {
                yield break;
            }
            if ((sale.CardId ?? 0) == 0)
            {
                yield return ValidationFinding.Error(sale, "CardId", RuleCode.Required);
            }
            if (PurchaseEvents.TotalAmount(sale) == 0m)
            {
                yield return ValidationFinding.Error(sale, "Amount", RuleCode.Required);
            }
        }

        protected override void Save(IHistoricalSaleContainer container)
        {
            var sale = container.HistoricalSale;
            PurchaseEvents.ApplyReversal(Data, SetType.InvoiceItem, sale);
            Record.Set(sale, "IsNew", false);
            Record.Set(sale, "Number", Record.Get<string>(sale, "EventId"));
            Record.Set(sale, "Date", sale.DateOccurred);
            Record.Set(sale, "DueDate", sale.DateOccurred);
            Record.Set(sale, "BalanceDue", PurchaseEvents.BalanceDue(sale));
            Data.Save(SetType.InvoiceItem, sale);
        }
    }
}
