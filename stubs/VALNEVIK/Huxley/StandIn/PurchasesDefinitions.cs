// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of purchases: a quote's or order's amount is the sum of its lines' net
    /// amounts (a bill's comes from the transfer event's definition); a bill is open while it is
    /// not fully paid and falls due by its terms.
    /// </summary>
    public static class PurchasesDefinitions
    {
        public static void Register()
        {
            Record.Define<IPurchaseOrder>("Amount", (order, arguments) => BankingEvents.Amount(PurchaseEvents.NetAmount(order)));
            Record.Define<IPurchaseQuote>("Amount", (quote, arguments) => BankingEvents.Amount(PurchaseEvents.NetAmount(quote)));
            Record.Define<IPurchaseEvent>("AmountForeign", (bill, arguments) => PurchaseEvents.NetAmountForeign(bill));
            // A supplier's refund's, as a bill's, is its lines' in its currency.
            Record.Define<IReceiveRefundEvent>("AmountForeign", (refund, arguments) => PurchaseEvents.NetAmountForeign(refund));
            Record.Define<IPurchaseEvent>("IsForeignPurchase", (bill, arguments) => bill.ForeignCurrencyId.HasValue);
            Record.Define<IPurchaseOrder>("IsForeignPurchase", (order, arguments) => order.ForeignCurrencyId.HasValue);
            Record.Define<IPurchaseEvent>("IsOpen", (bill, arguments) => PurchaseEvents.BalanceDue(bill) != 0m);
            Record.Define<IPurchaseEvent>("DueDate", (bill, arguments) => PurchaseEvents.DueDate(bill.CreditTerms, bill.DateOccurred));
            // A purchased item's lookup row is projected from the item: its id and its buying
            // details.
            Record.Define<IPurchasedItemLookup>("ItemId", (lookup, arguments) => Record.Get<int>(lookup, "Id"));
            Record.Define<IPurchasedItemLookup>("BuyTaxCodeId", (lookup, arguments) => Record.Get<IPurchasedItem>(lookup, "PurchasedItem")?.BuyTaxCodeId);
            Record.Define<IPurchasedItemLookup>("StandardCost", (lookup, arguments) => Record.Get<IPurchasedItem>(lookup, "PurchasedItem")?.StandardCost ?? 0m);
            Record.Define<IPurchasedItemLookup>("LastPurchasedPrice", (lookup, arguments) => Record.Get<IPurchasedItem>(lookup, "PurchasedItem")?.LastPurchasedPrice ?? 0m);
            Record.Define<IPurchaseEvent>("IsOverpaid", (bill, arguments) => PurchaseEvents.BalanceDue(bill) < 0m);
        }
    }
}
