// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A customer's invoices and orders as the rows a payment or credit is applied to: open ones
    /// still owe something, closed ones are paid in full. Balances come from their lines and what
    /// has been paid on them.
    /// </summary>
    public class SalesPresentationService : StandInService, IPresentationSalesService
    {
        public SalesPresentationService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public static ISaleDiscountSummary Summary(object sale)
        {
            return Summary(sale, SaleRegisterType.Sale);
        }

        /// <summary>
        /// An invoice or an order as a row to apply to: an order's balance is its total less the
        /// deposits paid on it.
        /// </summary>
        private static ISaleDiscountSummary Summary(object sale, SaleRegisterType type)
        {
            var balance = PurchaseEvents.BalanceDue(sale);
            var date = Record.Get<DateTime>(sale, "DateOccurred");
            return Record.Create<ISaleDiscountSummary>(new Dictionary<string, object>
            {
                { nameof(ISaleDiscountSummary.Id), Record.Get<int>(sale, "Id") },
                { nameof(ISaleDiscountSummary.Uid), Record.Get<Guid?>(sale, "UID") },
                { nameof(ISaleDiscountSummary.SaleType), type },
                { nameof(ISaleDiscountSummary.Status), balance == 0m ? SaleRegisterStatus.Closed : SaleRegisterStatus.Open },
                { nameof(ISaleDiscountSummary.EventId), Record.Get<string>(sale, "EventId") },
                { nameof(ISaleDiscountSummary.CustomerPurchaseOrderIdentifier), Record.Get<string>(sale, "ReferenceForCard") },
                { nameof(ISaleDiscountSummary.DateOccurred), date },
                { nameof(ISaleDiscountSummary.DiscountExpires), date },
                { nameof(ISaleDiscountSummary.BalanceDue), balance },
                { nameof(ISaleDiscountSummary.OriginalBalanceDue), balance },
                { nameof(ISaleDiscountSummary.BalanceDueForeign), PurchaseEvents.BalanceDueForeign(sale) ?? 0m },
                { nameof(ISaleDiscountSummary.IsForeignSale), Record.Get<int?>(sale, "ForeignCurrencyId").HasValue },
                { nameof(ISaleDiscountSummary.ForeignCurrencyId), Record.Get<int?>(sale, "ForeignCurrencyId") },
                { nameof(ISaleDiscountSummary.ForeignCurrencyCode), Record.Get<string>(sale, "ForeignCurrencyCode") },
            });
        }

        private IEnumerable<object> Invoices(int cardId, int? categoryId = null, SetType setType = SetType.InvoiceItem)
        {
            return Data.List<object>(setType)
                .Where(s => Record.Get<int?>(s, "CardId") == cardId)
                .Where(s => !categoryId.HasValue || Record.Get<int?>(s, "CategoryId") == categoryId)
                .OrderBy(s => Record.Get<DateTime>(s, "DateOccurred"));
        }

        public IEnumerable<ISaleDiscountSummary> GetSaleOpenDiscount(int cardId)
        {
            return GetSaleOpenDiscount(cardId, null);
        }

        public IEnumerable<ISaleDiscountSummary> GetSaleOpenDiscount(int cardId, int? categoryId)
        {
            return Invoices(cardId, categoryId).Where(s => PurchaseEvents.BalanceDue(s) > 0m).Select(Summary)
                .Concat(Invoices(cardId, categoryId, SetType.SaleOrderItem).Where(s => PurchaseEvents.BalanceDue(s) > 0m).Select(s => Summary(s, SaleRegisterType.Order)))
                .ToList();
        }

        public IEnumerable<ISaleDiscountSummary> GetSaleClosedDiscount(int cardId)
        {
            return GetSaleClosedDiscount(cardId, null);
        }

        public IEnumerable<ISaleDiscountSummary> GetSaleClosedDiscount(int cardId, int? categoryId)
        {
            return Invoices(cardId, categoryId).Where(s => PurchaseEvents.BalanceDue(s) == 0m).Select(Summary).ToList();
        }

        public ISaleDiscountSummary GetSaleEventDiscountById(int saleEventId)
        {
            var sale = Data.Get<object>(SetType.InvoiceItem, saleEventId);
            return sale == null ? null : Summary(sale);
        }

        public ISaleDiscountSummary GetSaleOrderDiscountById(int saleOrderId)
        {
            var order = Data.Get<object>(SetType.SaleOrderItem, saleOrderId);
            return order == null ? null : Summary(order, SaleRegisterType.Order);
        }

        public ICardSaleSummary GetCardSaleSummary(int cardId)
        {
            return Record.Create<ICardSaleSummary>(new Dictionary<string, object>
            {
                { nameof(ICardSaleSummary.Card), Data.Get<ICard>(CardService.Cards, cardId) },
                { nameof(ICardSaleSummary.SaleOpenDiscountsSummary), GetSaleOpenDiscount(cardId) },
                { nameof(ICardSaleSummary.SaleClosedDiscountsSummary), GetSaleClosedDiscount(cardId) },
                { nameof(ICardSaleSummary.NewReceivePaymentToSaleEventLines), new List<IReceivePaymentToSaleEventLine>() },
                { nameof(ICardSaleSummary.NewReceivePaymentToSaleOrderLines), new List<IReceivePaymentToSaleOrderLine>() },
            });
        }
    }
}
