// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New purchase quotes, orders and bills and their lines, the rules a purchase must meet to be
    /// saved, and its total with tax.
    /// </summary>
    public static class PurchaseEvents
    {
        /// <summary>
        /// A new purchase dated today, numbered after the highest number stored in the set.
        /// </summary>
        public static T NewPurchase<T, TLine>(CompanyFileData data, SetType setType) where T : class where TLine : class
        {
            return Record.Create<T>(new Dictionary<string, object>
            {
                { "DateOccurred", DateTime.Today },
                { "EventId", BankingEvents.NextNumber(data, setType) },
                { "UID", Guid.NewGuid() },
                { "LifecycleUID", Guid.NewGuid() },
                { "IsTaxInclusive", false },
                { "AllocatedAmount", BankingEvents.Amount(0m) },
                { "PaidToDate", BankingEvents.Amount(0m) },
                { "DiscountAmount", BankingEvents.Amount(0m) },
                { "CreditTerms", Record.Create<ITerm>() },
                { "Properties", new Dictionary<string, PropertyObject>() },
                { "Lines", new List<TLine>() },
            });
        }

        /// <summary>
        /// A new line with zero amounts.
        /// </summary>
        public static T NewLine<T>() where T : class
        {
            return Record.Create<T>(new Dictionary<string, object>
            {
                { "Amount", BankingEvents.Amount(0m) },
                { "UnitAmount", BankingEvents.Amount(0m) },
                { "TotalAmount", BankingEvents.Amount(0m) },
            });
        }

        /// <summary>
        /// The sum of the lines' net amounts.
        /// </summary>
        public static decimal NetAmount(object purchase)
        {
            return Lines(purchase).Sum(l => Record.Get<IMutableAmount>(l, "Amount")?.Value ?? 0m);
        }

        /// <summary>
        /// In a foreign currency, the sum of the lines' net amounts in it; none for a local entry.
        /// </summary>
        public static decimal? NetAmountForeign(object entry)
        {
            return Record.Get<int?>(entry, "ForeignCurrencyId").HasValue ? Lines(entry).Sum(l => Record.Get<decimal?>(l, "AmountForeign") ?? 0m) : (decimal?)null;
        }

        /// <summary>
        /// The sum of the lines' net amounts and their tax.
        /// </summary>
        public static decimal TotalAmount(object purchase)
        {
            return NetAmount(purchase) + Lines(purchase).Sum(l => Record.Get<ITaxTransaction>(l, "TaxTransaction")?.EffectiveTaxAmount?.Value ?? 0m);
        }

        /// <summary>
        /// In a foreign currency, the lines' foreign amounts and tax; none for a local entry.
        /// </summary>
        public static decimal? TotalAmountForeign(object entry)
        {
            return NetAmountForeign(entry) + Lines(entry).Sum(l => Record.Get<ITaxTransaction>(l, "TaxTransaction")?.EffectiveTaxAmountForeign ?? 0m);
        }

        /// <summary>
        /// In a foreign currency, what is still owed in it: its foreign total less what has been
        /// paid in it; none for a local entry.
        /// </summary>
        public static decimal? BalanceDueForeign(object entry)
        {
            return TotalAmountForeign(entry) - Record.Get<decimal>(entry, "PaidToDateForeign");
        }

        /// <summary>
        /// A sale or purchase in a foreign currency names it, also where only its id is set, and
        /// its local total is its foreign total at its rate, rounded to the cent: what its lines
        /// converted each on their own differ from that by goes on its largest line.
        /// </summary>
        public static void ConvertForeign(CompanyFileData data, object entry)
        {
            Record.Set(entry, "ForeignCurrencyCode", data.Get<ICurrency>(SetType.CurrencySetSet, Record.Get<int?>(entry, "ForeignCurrencyId") ?? 0)?.Code);
            var line = Lines(entry).Select(l => Record.Get<IMutableAmount>(l, "Amount")).Where(a => a != null).OrderByDescending(a => Math.Abs(a.Value)).FirstOrDefault();
            if (TotalAmountForeign(entry) is decimal foreign && Record.Get<decimal?>(entry, "CurrencyExchangeRate") is decimal rate && line != null)
            {
                line.Value += Math.Round(foreign / rate, 2, MidpointRounding.AwayFromZero) - TotalAmount(entry);
            }
        }

        /// <summary>
        /// What is still owed on a bill: its total less what has been paid on it.
        /// </summary>
        public static decimal BalanceDue(object purchase)
        {
            return TotalAmount(purchase) - (Record.Get<IMutableAmount>(purchase, "PaidToDate")?.Value ?? 0m);
        }

        public static IEnumerable<object> Lines(object purchase)
        {
            return Record.Values(purchase).TryGetValue("Lines", out var lines) && lines is System.Collections.IEnumerable list
                ? list.OfType<object>()
                : Enumerable.Empty<object>();
        }

        /// <summary>
        /// A purchase is made with a supplier and has at least one line; every line with an amount
        /// names an account (item lines name an item).
        /// </summary>
        public static IList<IValidationResult> Validate(object purchase)
        {
            var results = new List<IValidationResult>();
            if ((Record.Get<int?>(purchase, "CardId") ?? 0) == 0)
            {
                results.Add(ValidationFinding.Error(purchase, "CardId", RuleCode.Required));
            }
            var lines = Lines(purchase).Where(l => !Is(l, "FreightLine")).ToList();
            // A historical purchase's single line is posted to no account of its own.
            var named = lines.Where(l => !Is(l, "HistoricalLine"));
            if (lines.Count == 0)
            {
                results.Add(ValidationFinding.Error(purchase, "Lines", RuleCode.TooFewLines));
            }
            foreach (var line in named)
            {
                var amount = Record.Get<IMutableAmount>(line, "Amount")?.Value ?? 0m;
                var name = Is(line, "ItemLine") ? "ItemId" : "AccountId";
                if (amount != 0m && (Record.Get<int?>(line, name) ?? 0) == 0)
                {
                    results.Add(ValidationFinding.Error(line, name, RuleCode.Required));
                }
            }
            return results;
        }

        /// <summary>
        /// Whether the line is of a line type whose name ends so (FreightLine, ItemLine).
        /// </summary>
        public static bool Is(object line, string kind)
        {
            return line.GetType().GetInterfaces().Any(i => i.Name.EndsWith(kind));
        }

        /// <summary>
        /// Makes a loaded sale or purchase its own reversal: a new entry, marked a reversal of the
        /// original, with nothing paid, the lines' amounts, tax and item units at the opposite sign.
        /// </summary>
        public static void Reverse(object entry, string eventId)
        {
            Record.Set(entry, "ReversalOfId", Record.Get<int>(entry, "Id"));
            Record.Set(entry, "Id", 0);
            Record.Set(entry, "EventId", eventId);
            Record.Set(entry, "IsReversal", true);
            Record.Set(entry, "PaidToDate", BankingEvents.Amount(0m));
            Record.Set(entry, "PaidToDateForeign", 0m);
            ReverseLines(entry);
        }

        /// <summary>
        /// Sets the entry's lines' amounts, tax and item units at the opposite sign.
        /// </summary>
        public static void ReverseLines(object entry)
        {
            foreach (var line in Lines(entry))
            {
                foreach (var amount in new[] { "Amount", "TotalAmount" }.Select(n => Record.Get<IMutableAmount>(line, n)).Where(a => a != null).Distinct())
                {
                    amount.Value = -amount.Value;
                }
                if (Record.Get<decimal?>(line, "AmountForeign") is decimal foreign)
                {
                    Record.Set(line, "AmountForeign", -foreign);
                }
                if (Is(line, "ItemLine"))
                {
                    Record.Set(line, "UnitCount", -Record.Get<decimal>(line, "UnitCount"));
                }
                var tax = Record.Get<ITaxTransaction>(line, "TaxTransaction");
                var components = tax == null ? new List<ITaxTransactionComponent>() : Record.Get<IEnumerable<ITaxTransactionComponent>>(tax, "Component")?.ToList() ?? new List<ITaxTransactionComponent>();
                foreach (var amount in components.Select(c => c.Amount).Concat(new[] { tax == null ? null : Record.Get<IMutableAmount>(tax, "EffectiveTaxAmount") }).Where(a => a != null))
                {
                    amount.Value = -amount.Value;
                }
                if (tax != null)
                {
                    Record.Set(tax, nameof(ITaxTransaction.EffectiveTaxAmountForeign), -tax.EffectiveTaxAmountForeign);
                }
            }
        }

        /// <summary>
        /// A new reversal, as it is saved, is applied to what is still owed on its original, so
        /// that both close.
        /// </summary>
        public static void ApplyReversal(CompanyFileData data, SetType setType, object reversal)
        {
            var originalId = Record.Get<int>(reversal, "ReversalOfId");
            var original = originalId == 0 || Record.Get<int>(reversal, "Id") != 0 ? null : data.Get<object>(setType, originalId);
            if (original == null)
            {
                return;
            }
            var applied = Math.Min(BalanceDue(original), -TotalAmount(reversal));
            var appliedForeign = Math.Min(BalanceDueForeign(original) ?? 0m, -BalanceDueForeign(reversal) ?? 0m);
            Record.Set(reversal, "PaidToDate", BankingEvents.Amount(-applied));
            Record.Set(reversal, "PaidToDateForeign", -appliedForeign);
            PurchaseSummaries.ApplyPayment(data, setType, originalId, applied, Record.Get<DateTime>(reversal, "DateOccurred"), appliedForeign);
        }

        /// <summary>
        /// An invoice or bill with no terms chosen on it takes its card's (a customer's selling, a
        /// supplier's buying terms), and falls due by its terms.
        /// </summary>
        public static void ApplyTerms(CompanyFileData data, object entry)
        {
            var terms = Record.Get<ITerm>(entry, "CreditTerms");
            if (terms == null || terms.PaymentType == TermsPaymentType.Unknown)
            {
                var card = data.Get<ICard>(CardService.Cards, Record.Get<int?>(entry, "CardId") ?? 0);
                terms = Record.Copy((card as ICustomer)?.SellingDetails?.CreditTerms ?? (card as ISupplier)?.BuyingDetails?.CreditTerms) ?? terms;
                Record.Set(entry, "CreditTerms", terms);
            }
            Record.Set(entry, "DueDate", DueDate(terms, Record.Get<DateTime>(entry, "DateOccurred")));
        }

        /// <summary>
        /// The day the terms make an entry of the date fall due: a number of days after it or after
        /// the end of its month; on a day of its month (of the next, once that day has passed) or of
        /// the month after; otherwise on its date. A day past the month's end is its last day.
        /// </summary>
        public static DateTime DueDate(ITerm terms, DateTime date)
        {
            var days = terms?.NumberOfDaysForBalanceDue ?? 0;
            var month = new DateTime(date.Year, date.Month, 1);
            DateTime DayOf(DateTime first) => first.AddDays(Math.Min(days, DateTime.DaysInMonth(first.Year, first.Month)) - 1);
            switch (terms?.PaymentType)
            {
                case TermsPaymentType.InNumberOfDays: return date.Date.AddDays(days);
                case TermsPaymentType.NumberOfDaysAfterEOM: return month.AddMonths(1).AddDays(days - 1);
                case TermsPaymentType.DayOfMonth: return DayOf(date.Day <= days ? month : month.AddMonths(1));
                case TermsPaymentType.DayOfMonthAfterEOM: return DayOf(month.AddMonths(1));
                default: return date.Date;
            }
        }

        /// <summary>
        /// Stores the purchase, numbering it when it has no number, and returns it as stored.
        /// </summary>
        public static T Save<T>(CompanyFileData data, SetType setType, T purchase) where T : class
        {
            if (setType == SetType.PurchaseEvent)
            {
                ApplyTerms(data, purchase);
                // Each item the bill buys takes the bill's unit price as its last purchase price.
                foreach (var line in Lines(purchase).OfType<API.Entities.Lines.IPurchaseEventItemLine>().Where(l => l.ItemId.HasValue && l.UnitCount != 0m))
                {
                    var item = data.Get<IItem>(SetType.ItemItem, line.ItemId.Value);
                    if (item?.PurchasedItem != null)
                    {
                        Record.Set(item.PurchasedItem, nameof(IPurchasedItem.LastPurchasedPrice), line.UnitAmount.Value);
                        data.Save(SetType.ItemItem, item);
                    }
                }
            }
            // Lines are numbered within the purchase so receipts and payments can name them.
            var lines = Lines(purchase).ToList();
            foreach (var line in lines.Where(l => Record.Get<int>(l, "Id") == 0))
            {
                Record.Set(line, "Id", lines.Max(l => Record.Get<int>(l, "Id")) + 1);
            }
            return BankingEvents.Save(data, setType, purchase);
        }
    }
}
