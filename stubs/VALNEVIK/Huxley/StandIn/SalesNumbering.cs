// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The next number of a quote, order or invoice: one past the highest saved number of its
    /// kind (of all three kinds when they share one sequence), or the number set on the sales
    /// numbering screen when that is higher.
    /// </summary>
    public static class SalesNumbering
    {
        private const string First = "00000001";

        public static SetType SetOf(IdentifierSequenceEventType type)
        {
            return type == IdentifierSequenceEventType.Order ? SetType.SaleOrderItem
                : type == IdentifierSequenceEventType.Quote ? SetType.SaleQuoteItem
                : SetType.InvoiceItem;
        }

        public static bool UseSeparateNumbering(CompanyFileData data)
        {
            return data.GetProperty("SalesNumbering.UseSeparateNumbering") as bool? ?? false;
        }

        /// <summary>
        /// The number set on the sales numbering screen for the kind, or null.
        /// </summary>
        public static string SetNumber(CompanyFileData data, IdentifierSequenceEventType type)
        {
            return data.GetProperty("SalesNumbering." + (UseSeparateNumbering(data) ? type.ToString() : "All")) as string;
        }

        public static void Save(CompanyFileData data, bool useSeparateNumbering, IDictionary<IdentifierSequenceEventType, string> nextNumbers)
        {
            data.SetProperty("SalesNumbering.UseSeparateNumbering", useSeparateNumbering);
            foreach (var pair in nextNumbers)
            {
                data.SetProperty("SalesNumbering." + (useSeparateNumbering ? pair.Key.ToString() : "All"), pair.Value);
            }
        }

        public static string Next(CompanyFileData data, IdentifierSequenceEventType type)
        {
            var kinds = UseSeparateNumbering(data)
                ? new[] { type }
                : new[] { IdentifierSequenceEventType.Sale, IdentifierSequenceEventType.Order, IdentifierSequenceEventType.Quote };
            var last = kinds.SelectMany(k => data.List<object>(SetOf(k)))
                .Select(r => Record.Get<string>(r, "EventId"))
                .Where(n => !string.IsNullOrEmpty(n))
                .OrderBy(n => Value(n)).LastOrDefault();
            var next = last == null ? First : Increment(last);
            var set = SetNumber(data, type);
            return set != null && Value(set) > Value(next) ? set : next;
        }

        /// <summary>
        /// The number with its trailing digits one higher, keeping their width.
        /// </summary>
        public static string Increment(string number)
        {
            var match = Regex.Match(number, @"(\d+)$");
            if (!match.Success)
            {
                return number + "1";
            }
            var digits = match.Groups[1].Value;
            var next = (long.Parse(digits) + 1).ToString().PadLeft(digits.Length, '0');
            return number.Substring(0, match.Index) + next;
        }

        private static long Value(string number)
        {
            var match = Regex.Match(number ?? string.Empty, @"(\d+)$");
            return match.Success && match.Groups[1].Value.Length < 19 ? long.Parse(match.Groups[1].Value) : 0;
        }
    }
}
