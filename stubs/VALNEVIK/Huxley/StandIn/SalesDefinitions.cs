// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of sales: the amount is the sum of the lines' net amounts, with the
    /// sale's currency and rate, and the tax the sum of their tax; an invoice is open while it is
    /// not fully paid and falls due by its terms.
    /// </summary>
    public static class SalesDefinitions
    {
        public static void Register()
        {
            Record.Define<ISaleEvent>("Amount", (sale, arguments) => Record.Create<IMutableAmount>(new Dictionary<string, object>
            {
                { nameof(IAmount.Value), PurchaseEvents.NetAmount(sale) },
                { nameof(IAmount.ForeignCurrencyId), sale.ForeignCurrencyId },
                { nameof(IAmount.CurrencyExchangeRate), sale.CurrencyExchangeRate },
            }));
            Record.Define<ISaleEvent>("EffectiveTaxAmount", (sale, arguments) => BankingEvents.Amount(PurchaseEvents.TotalAmount(sale) - PurchaseEvents.NetAmount(sale)));
            Record.Define<ISaleEvent>("IsOpen", (sale, arguments) => PurchaseEvents.BalanceDue(sale) != 0m);
            Record.Define<ISaleEvent>("IsOverpaid", (sale, arguments) => PurchaseEvents.BalanceDue(sale) < 0m);
            Record.Define<ISaleEvent>("AmountForeign", (sale, arguments) => PurchaseEvents.NetAmountForeign(sale));
            Record.Define<ISaleEvent>("IsForeignSale", (sale, arguments) => Record.Get<int?>(sale, "ForeignCurrencyId").HasValue);
            Record.Define<ISaleEvent>("DueDate", (sale, arguments) => PurchaseEvents.DueDate(sale.CreditTerms, sale.DateOccurred));
            // A tax transaction worked out by the tax service is the sum of its components; one set
            // straight on a line holds its amount.
            Record.Define<ITaxTransaction>("EffectiveTaxAmount", (transaction, arguments) =>
                Record.Values(transaction).TryGetValue("Component", out var components) && components is IEnumerable<ITaxTransactionComponent> list && list.Any()
                    ? BankingEvents.Amount(list.Sum(c => c.Amount?.Value ?? 0m))
                    : Record.Values(transaction).TryGetValue("EffectiveTaxAmount", out var stored) ? stored : null);
            // A sold item's lookup row is projected from the item: its id and its selling details.
            Record.Define<ISoldItemLookup>("ItemId", (lookup, arguments) => Record.Get<int>(lookup, "Id"));
            Record.Define<ISoldItemLookup>("BaseSellingPrice", (lookup, arguments) => Record.Get<ISoldItem>(lookup, "SoldItem")?.BaseSellingPrice);
            Record.Define<ISoldItemLookup>("CalculateSalesTaxOn", (lookup, arguments) => Record.Get<ISoldItem>(lookup, "SoldItem")?.CalcSalesTaxOn ?? CalculateSalesTaxOn.None);
            Record.Define<ISoldItemLookup>("TaxBasisPriceLevelId", (lookup, arguments) => Record.Get<ISoldItem>(lookup, "SoldItem")?.TaxBasisPriceLevelId);
            Record.Define<ISoldItemLookup>("IsInclusive", (lookup, arguments) => Record.Get<ISoldItem>(lookup, "SoldItem")?.IsInclusive ?? false);
            Record.Define<ISoldItemLookup>("SellTaxCodeId", (lookup, arguments) => Record.Get<ISoldItem>(lookup, "SoldItem")?.SellTaxCodeId);
            // A customer's selling details row is projected from the card's selling details.
            Record.Define<ICustomerSellingDetailsLookup>("IncomeAccountId", (lookup, arguments) => Record.Get<ICustomerSellingDetails>(lookup, "SellingDetails")?.IncomeAccountId);
            Record.Define<ICustomerSellingDetailsLookup>("PriceLevelId", (lookup, arguments) => Record.Get<ICustomerSellingDetails>(lookup, "SellingDetails")?.PriceLevelId);
            Record.Define<ICustomerSellingDetailsLookup>("VolumeDiscount", (lookup, arguments) => Record.Get<ICustomerSellingDetails>(lookup, "SellingDetails")?.VolumeDiscountRate ?? 0d);
            Record.Define<ISaleOrder>("Amount", (order, arguments) => BankingEvents.Amount(PurchaseEvents.NetAmount(order)));
            Record.Define<ISaleOrder>("IsForeignSale", (order, arguments) => Record.Get<int?>(order, "ForeignCurrencyId").HasValue);
            Record.Define<ISaleQuote>("Amount", (quote, arguments) => BankingEvents.Amount(PurchaseEvents.NetAmount(quote)));
            Record.Define<ISaleQuote>("IsForeignSale", (quote, arguments) => Record.Get<int?>(quote, "ForeignCurrencyId").HasValue);
        }
    }
}
