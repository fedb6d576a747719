// Business-layer stand-in.
using System;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Tax on a line of an entry at its tax code's rate, as the tax service works it out on the
    /// entry's date, each component rounded to the cent: on the stored net amount, or split out of
    /// a tax-inclusive amount (which also sets the line's net amount to what is left after the tax).
    /// On a line of a foreign entry (its rate given) the net is its foreign amount at the rate; a
    /// tax-inclusive amount there is in its currency: its tax is split out in it, and what is left
    /// is the line's foreign amount.
    /// </summary>
    public static class BankingTax
    {
        public static void SetTax(object line, ITaxCode taxCode, bool isCollected, decimal? inclusiveAmount, DateTime date, decimal? rate = null)
        {
            var amount = Record.Get<IMutableAmount>(line, "Amount");
            if (amount == null)
            {
                amount = BankingEvents.Amount(0m);
                Record.Set(line, "Amount", amount);
            }

            var taxRate = taxCode == null ? 0m : TaxService.Parts(taxCode).Sum(code => (decimal)code.Rate);
            var foreignTax = rate.HasValue && inclusiveAmount.HasValue ? Math.Round(inclusiveAmount.Value * taxRate / (100m + taxRate), 2, MidpointRounding.AwayFromZero) : (decimal?)null;
            if (foreignTax.HasValue)
            {
                Record.Set(line, "AmountForeign", (decimal?)(inclusiveAmount.Value - foreignTax.Value));
                inclusiveAmount = null;
            }
            var net = rate.HasValue && Record.Get<decimal?>(line, "AmountForeign") is decimal amountForeign ? Math.Round(amountForeign / rate.Value, 2, MidpointRounding.AwayFromZero) : amount.Value;
            SetTransaction(line, taxCode, isCollected, inclusiveAmount ?? net, !inclusiveAmount.HasValue, date);
            if (inclusiveAmount.HasValue)
            {
                amount.Value = inclusiveAmount.Value - (Record.Get<ITaxTransaction>(line, "TaxTransaction")?.EffectiveTaxAmount?.Value ?? 0m);
            }
            else if (foreignTax.HasValue)
            {
                amount.Value = net;
            }
            // On a foreign line the tax in its currency is worked out on its foreign amount.
            var transaction = Record.Get<ITaxTransaction>(line, "TaxTransaction");
            if (transaction != null && Record.IsRecord(transaction))
            {
                var foreign = inclusiveAmount.HasValue ? null : Record.Get<decimal?>(line, "AmountForeign");
                Record.Set(transaction, nameof(ITaxTransaction.EffectiveTaxAmountForeign), foreignTax ?? Math.Round((foreign ?? 0m) * taxRate / 100m, 2, MidpointRounding.AwayFromZero));
            }
        }

        /// <summary>
        /// Tax at the tax code's rate on a base price other than the line's amount (an item's
        /// selling price or price level), leaving the line's amount as it is.
        /// </summary>
        public static void SetTaxOnBasePrice(object line, ITaxCode taxCode, bool isCollected, decimal taxBasePrice, DateTime date)
        {
            SetTransaction(line, taxCode, isCollected, taxBasePrice, true, date);
        }

        /// <summary>
        /// A line that already has a tax transaction of its own keeps it with the new figures, so
        /// what shows it sees the change.
        /// </summary>
        private static void SetTransaction(object line, ITaxCode taxCode, bool isCollected, decimal amount, bool isTaxExclusive, DateTime date)
        {
            var tax = taxCode == null ? null : TaxService.Transaction(taxCode, date, amount, isTaxExclusive, isCollected);
            foreach (var component in tax?.Component ?? Enumerable.Empty<ITaxTransactionComponent>())
            {
                component.Amount.Value = Math.Round(component.Amount.Value, 2, MidpointRounding.AwayFromZero);
            }
            var transaction = Record.Get<ITaxTransaction>(line, "TaxTransaction");
            if (tax == null || transaction == null || !Record.IsRecord(transaction))
            {
                Record.Set(line, "TaxTransaction", tax);
                return;
            }
            foreach (var value in Record.Values(tax))
            {
                Record.Set(transaction, value.Key, value.Value);
            }
        }
    }
}
