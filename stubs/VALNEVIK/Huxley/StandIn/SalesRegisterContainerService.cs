// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The sales register: a row for every stored quote, order and invoice (of the customer and
    /// dates asked for), with its total and balance worked out from its lines and payments.
    /// </summary>
    public class SalesRegisterContainerService : StandInContainerService<ISalesRegisterContainer>, ISalesRegisterContainerService
    {
        public SalesRegisterContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ISalesRegisterContainer Load(int? id)
        {
            return Register(null, null, null, null);
        }

        protected override void Save(ISalesRegisterContainer container)
        {
        }

        public ICompositeObject<ISalesRegisterContainer> GetAllSaleRegisterSummary(IEnumerable<IObjectSetVersion> objectSetVersions, int? cardId, DateTime? from, DateTime? to)
        {
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, Register(cardId, from, to, null), false, out _);
        }

        /// <summary>
        /// The customer's credits: invoices paid beyond their total.
        /// </summary>
        public ICompositeObject<ISalesRegisterContainer> GetSaleReturnsSummary(int? cardId)
        {
            return CompositeBuilder.Build(CompanyFile, null, Register(cardId, null, null, SaleRegisterStatus.Open, credits: true), false, out _);
        }

        /// <summary>
        /// The number of documents attached (under the sale type's key) or linked to each sale.
        /// </summary>
        public IDictionary<string, int> GetAttachmentCounts(string saleTypeKey, IEnumerable<string> saleUids)
        {
            return InTrayContainerService.CountDocuments(Data, saleTypeKey, saleUids);
        }

        private ISalesRegisterContainer Register(int? cardId, DateTime? from, DateTime? to, SaleRegisterStatus? status, bool credits = false)
        {
            var rows = Rows(SetType.SaleQuoteItem, SaleRegisterType.Quote)
                .Concat(Rows(SetType.SaleOrderItem, SaleRegisterType.Order))
                .Concat(Rows(SetType.InvoiceItem, SaleRegisterType.Invoice))
                .Where(r => !cardId.HasValue || r.CardId == cardId.Value)
                .Where(r => !from.HasValue || r.DateOccurred.Date >= from.Value.Date)
                .Where(r => !to.HasValue || r.DateOccurred.Date <= to.Value.Date)
                .Where(r => !status.HasValue || r.Status == status.Value)
                .Where(r => !credits || (r.SaleType == SaleRegisterType.Invoice && r.BalanceDue < 0m))
                .OrderBy(r => r.DateOccurred).ThenBy(r => r.EventId)
                .ToList();
            return new SalesRegisterContainer { SaleRegisterSummaries = rows };
        }

        private IEnumerable<ISaleRegisterSummary> Rows(SetType setType, SaleRegisterType type)
        {
            foreach (var sale in Data.List<object>(setType))
            {
                var total = PurchaseEvents.TotalAmount(sale);
                // An order's balance is its total less the deposits paid on it.
                var balance = PurchaseEvents.BalanceDue(sale);
                var cardId = Record.Get<int?>(sale, "CardId") ?? 0;
                var foreign = Record.Get<int?>(sale, "ForeignCurrencyId").HasValue;
                yield return Record.Create<ISaleRegisterSummary>(new Dictionary<string, object>
                {
                    { nameof(ISaleRegisterSummary.Id), Record.Get<int>(sale, "Id") },
                    { nameof(ISaleRegisterSummary.SaleType), type },
                    { nameof(ISaleRegisterSummary.Status), type == SaleRegisterType.Invoice && balance == 0m ? SaleRegisterStatus.Closed : SaleRegisterStatus.Open },
                    { nameof(ISaleRegisterSummary.EventId), Record.Get<string>(sale, "EventId") },
                    { nameof(ISaleRegisterSummary.DateOccurred), Record.Get<DateTime>(sale, "DateOccurred") },
                    { nameof(ISaleRegisterSummary.CardId), cardId },
                    { nameof(ISaleRegisterSummary.CustomerName), PurchaseSummaries.SupplierName(Data, cardId) },
                    { nameof(ISaleRegisterSummary.CustomerPurchaseOrderIdentifier), Record.Get<string>(sale, "ReferenceForCard") },
                    { nameof(ISaleRegisterSummary.Memo), Record.Get<string>(sale, "Memo") },
                    { nameof(ISaleRegisterSummary.PromisedDate), Record.Get<DateTime?>(sale, "PromisedDate") },
                    { nameof(ISaleRegisterSummary.Amount), total },
                    { nameof(ISaleRegisterSummary.AppliedAmount), Record.Get<IAmount>(sale, "PaidToDate")?.Value ?? 0m },
                    { nameof(ISaleRegisterSummary.BalanceDue), balance },
                    { nameof(ISaleRegisterSummary.IsHistorical), Record.Get<bool>(sale, "IsHistorical") },
                    // A foreign sale's figures in its currency as well.
                    { nameof(ISaleRegisterSummary.ForeignCurrencyId), Record.Get<int?>(sale, "ForeignCurrencyId") },
                    { nameof(ISaleRegisterSummary.ForeignCurrencyCode), Record.Get<string>(sale, "ForeignCurrencyCode") },
                    { nameof(ISaleRegisterSummary.AmountForeign), PurchaseEvents.TotalAmountForeign(sale) },
                    { nameof(ISaleRegisterSummary.AppliedAmountForeign), foreign ? Record.Get<decimal>(sale, "PaidToDateForeign") : (decimal?)null },
                    { nameof(ISaleRegisterSummary.BalanceDueForeign), PurchaseEvents.BalanceDueForeign(sale) },
                    // What its payments lost on the rate (a gain below zero).
                    { nameof(ISaleRegisterSummary.GainLossAmount), -Record.Get<decimal?>(sale, "GainLossAmount") },
                });
            }
        }
    }
}
