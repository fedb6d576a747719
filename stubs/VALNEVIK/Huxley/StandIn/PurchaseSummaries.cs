// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The summaries the purchase screens list, projected from the stored quotes, orders and
    /// bills: totals with tax, what is paid, what is still owed and the status that follows.
    /// </summary>
    public static class PurchaseSummaries
    {
        /// <summary>
        /// The stored purchases of the three sets with their register type.
        /// </summary>
        public static IEnumerable<(object Purchase, PurchaseRegisterType Type)> Purchases(CompanyFileData data)
        {
            return data.List<IPurchaseEvent>(SetType.PurchaseEvent).Select(p => ((object)p, PurchaseRegisterType.Bill))
                .Concat(data.List<IPurchaseOrder>(SetType.PurchaseOrder).Select(p => ((object)p, PurchaseRegisterType.Order)))
                .Concat(data.List<IPurchaseQuote>(SetType.PurchaseQuote).Select(p => ((object)p, PurchaseRegisterType.Quote)));
        }

        public static decimal Paid(object purchase)
        {
            return Record.Get<IMutableAmount>(purchase, "PaidToDate")?.Value ?? 0m;
        }

        /// <summary>
        /// A bill is closed once nothing is owed on it, part paid once something is paid;
        /// orders and quotes stay open.
        /// </summary>
        public static PurchaseRegisterStatus Status(object purchase, PurchaseRegisterType type)
        {
            if (type != PurchaseRegisterType.Bill)
            {
                return PurchaseRegisterStatus.Open;
            }
            var due = PurchaseEvents.BalanceDue(purchase);
            if (due == 0m)
            {
                return PurchaseRegisterStatus.Closed;
            }
            if (due < 0m)
            {
                return PurchaseRegisterStatus.DebitOrOverPaid;
            }
            return Paid(purchase) != 0m ? PurchaseRegisterStatus.PartPaid : PurchaseRegisterStatus.NotPaid;
        }

        public static string SupplierName(CompanyFileData data, int? cardId)
        {
            var card = cardId.HasValue ? data.Get<ICard>(CardService.Cards, cardId.Value) : null;
            return card == null ? null : CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName);
        }

        public static IPurchaseRegisterSummary Register(CompanyFileData data, object purchase, PurchaseRegisterType type)
        {
            var status = Status(purchase, type);
            var date = Record.Get<DateTime>(purchase, "DateOccurred");
            return Record.Create<IPurchaseRegisterSummary>(new Dictionary<string, object>
            {
                { "Id", Record.Get<int>(purchase, "Id") },
                { "DateOccurred", date },
                { "EventId", Record.Get<string>(purchase, "EventId") },
                { "CustomerPurchaseOrderIdentifier", Record.Get<string>(purchase, "ReferenceForCard") },
                { "SupplierName", SupplierName(data, Record.Get<int?>(purchase, "CardId")) },
                { "Amount", PurchaseEvents.TotalAmount(purchase) },
                { "AppliedAmount", Paid(purchase) },
                { "BalanceDue", type == PurchaseRegisterType.Bill ? PurchaseEvents.BalanceDue(purchase) : PurchaseEvents.TotalAmount(purchase) - Paid(purchase) },
                { "CardId", Record.Get<int?>(purchase, "CardId") },
                { "DateClosed", status == PurchaseRegisterStatus.Closed ? (DateTime?)date : null },
                { "Memo", Record.Get<string>(purchase, "Memo") },
                { "PromisedDate", Record.Get<DateTime?>(purchase, "PromisedDate") },
                { "PurchaseType", type },
                { "Status", status },
                { "HasAttachedDocuments", (bool?)false },
                // A foreign purchase's figures in its currency as well.
                { "ForeignCurrencyId", Record.Get<int?>(purchase, "ForeignCurrencyId") },
                { "ForeignCurrencyCode", data.Get<ICurrency>(SetType.CurrencySetSet, Record.Get<int?>(purchase, "ForeignCurrencyId") ?? 0)?.Code },
                { "AmountForeign", PurchaseEvents.TotalAmountForeign(purchase) },
                { "BalanceDueForeign", PurchaseEvents.BalanceDueForeign(purchase) ?? 0m },
                // What its payments and refunds lost on the rate (a gain below zero).
                { "GainLossAmount", Record.Get<decimal?>(purchase, "GainLossAmount") },
            });
        }

        /// <summary>
        /// What a payment or a settlement can be applied to on a bill or an order.
        /// </summary>
        public static IPurchaseDiscountSummary Discount(object purchase, PurchaseRegisterType type)
        {
            var due = PurchaseEvents.TotalAmount(purchase) - Paid(purchase);
            return Record.Create<IPurchaseDiscountSummary>(new Dictionary<string, object>
            {
                { "Id", Record.Get<int>(purchase, "Id") },
                { "EventId", Record.Get<string>(purchase, "EventId") },
                { "DateOccurred", Record.Get<DateTime>(purchase, "DateOccurred") },
                { "DiscountExpires", Record.Get<DateTime>(purchase, "DateOccurred") },
                { "BalanceDue", due },
                { "OriginalBalanceDue", due },
                { "BalanceDueForeign", PurchaseEvents.BalanceDueForeign(purchase) ?? 0m },
                { "IsForeignPurchase", Record.Get<int?>(purchase, "ForeignCurrencyId").HasValue },
                { "ForeignCurrencyId", Record.Get<int?>(purchase, "ForeignCurrencyId") },
                { "ForeignCurrencyCode", Record.Get<string>(purchase, "ForeignCurrencyCode") },
                { "DiscountAmount", 0m },
                { "DiscountAmountForeign", 0m },
                { "PurchaseType", type },
                { "Status", Status(purchase, type) },
                { "SupplierInvoiceNumber", Record.Get<string>(purchase, "ReferenceForCard") },
            });
        }

        /// <summary>
        /// The supplier's bills (still owing, or all) and orders as summaries to apply to.
        /// </summary>
        public static IEnumerable<IPurchaseDiscountSummary> OpenDiscounts(CompanyFileData data, int cardId, bool includeClosed)
        {
            return Purchases(data)
                .Where(p => p.Type != PurchaseRegisterType.Quote && Record.Get<int?>(p.Purchase, "CardId") == cardId)
                .Where(p => includeClosed || PurchaseEvents.TotalAmount(p.Purchase) - Paid(p.Purchase) > 0m)
                .Select(p => Discount(p.Purchase, p.Type))
                .ToList();
        }

        /// <summary>
        /// Adds the amount (and the payment's amount in the foreign currency) to what is paid on
        /// the stored bill or order. A foreign amount on a foreign one pays its own local value:
        /// all it still owes locally when it pays all it owes in the currency, else the amount at
        /// its rate; a reversal's, the local value given (what its original applied, at the opposite
        /// sign). What the amount differs from that by is the exchange difference, kept on the
        /// document as its GainLossAmount and given back.
        /// </summary>
        public static decimal ApplyPayment(CompanyFileData data, SetType setType, int id, decimal amount, DateTime? datePaid = null, decimal amountForeign = 0m, decimal? applied = null)
        {
            var purchase = data.Get<object>(setType, id);
            if (purchase == null)
            {
                return 0m;
            }
            var dueForeign = PurchaseEvents.BalanceDueForeign(purchase);
            var local = applied ?? (amountForeign == 0m || dueForeign == null ? amount
                : amountForeign == dueForeign ? PurchaseEvents.BalanceDue(purchase) : Math.Round(amountForeign / (Record.Get<decimal?>(purchase, "CurrencyExchangeRate") ?? 1m), 2, MidpointRounding.AwayFromZero));
            if (amount != local)
            {
                Record.Set(purchase, "GainLossAmount", (decimal?)(Record.Get<decimal>(purchase, "GainLossAmount") + amount - local));
            }
            Record.Set(purchase, "PaidToDate", BankingEvents.Amount(Paid(purchase) + local));
            Record.Set(purchase, "PaidToDateForeign", Record.Get<decimal>(purchase, "PaidToDateForeign") + amountForeign);
            if (datePaid.HasValue)
            {
                Record.Set(purchase, "BalanceDue", PurchaseEvents.BalanceDue(purchase));
                if (PurchaseEvents.BalanceDue(purchase) == 0m)
                {
                    Record.Set(purchase, "DatePaid", datePaid);
                }
            }
            data.Save(setType, purchase);
            return amount - local;
        }
    }
}
