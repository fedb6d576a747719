// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Tax on a spend money or receive money line at its tax code's rate: on the stored net
    /// amount, or split out of a tax-inclusive amount (which also sets the line's net amount).
    /// </summary>
    public static class BankingTax
    {
        public static void SetTax(object line, ITaxCode taxCode, bool isCollected, decimal? inclusiveAmount)
        {
            var amount = Record.Get<IMutableAmount>(line, "Amount");
            if (amount == null)
            {
                amount = BankingEvents.Amount(0m);
                Record.Set(line, "Amount", amount);
            }

            var rate = (decimal)(taxCode?.Rate ?? 0);
            decimal tax;
            if (inclusiveAmount.HasValue)
            {
                var net = Math.Round(inclusiveAmount.Value * 100m / (100m + rate), 2, MidpointRounding.AwayFromZero);
                amount.Value = net;
                tax = inclusiveAmount.Value - net;
            }
            else
            {
                tax = Math.Round(amount.Value * rate / 100m, 2, MidpointRounding.AwayFromZero);
            }
            SetTaxAmount(line, taxCode, isCollected, tax);
            // On a foreign line the tax in its currency is worked out on its foreign amount.
            if (taxCode != null && !inclusiveAmount.HasValue && Record.Get<decimal?>(line, "AmountForeign") is decimal foreign)
            {
                Record.Set(Record.Get<ITaxTransaction>(line, "TaxTransaction"), nameof(ITaxTransaction.EffectiveTaxAmountForeign), Math.Round(foreign * rate / 100m, 2, MidpointRounding.AwayFromZero));
            }
        }

        /// <summary>
        /// Tax at the tax code's rate on a base price other than the line's amount (an item's
        /// selling price or price level), leaving the line's amount as it is.
        /// </summary>
        public static void SetTaxOnBasePrice(object line, ITaxCode taxCode, bool isCollected, decimal taxBasePrice)
        {
            var rate = (decimal)(taxCode?.Rate ?? 0);
            SetTaxAmount(line, taxCode, isCollected, Math.Round(taxBasePrice * rate / 100m, 2, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// A line that already has a tax transaction of its own keeps it with the new figures, so
        /// what shows it sees the change.
        /// </summary>
        private static void SetTaxAmount(object line, ITaxCode taxCode, bool isCollected, decimal tax)
        {
            var values = new Dictionary<string, object>
            {
                { nameof(ITaxTransaction.TaxCodeId), (int?)taxCode?.Id },
                { nameof(ITaxTransaction.IsCollected), isCollected },
                { nameof(ITaxTransaction.Date), DateTime.Today },
                { nameof(ITaxTransaction.EffectiveTaxAmount), BankingEvents.Amount(tax) },
                { nameof(ITaxTransaction.EffectiveTaxAmountForeign), 0m },
            };
            var transaction = Record.Get<ITaxTransaction>(line, "TaxTransaction");
            if (taxCode == null || transaction == null || !Record.IsRecord(transaction) || (Record.Get<IEnumerable<ITaxTransactionComponent>>(transaction, "Component")?.Any() ?? false))
            {
                Record.Set(line, "TaxTransaction", taxCode == null ? null : Record.Create<ITaxTransaction>(values));
                return;
            }
            foreach (var value in values)
            {
                Record.Set(transaction, value.Key, value.Value);
            }
        }
    }
}
