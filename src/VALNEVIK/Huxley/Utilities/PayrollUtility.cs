using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Payroll figures the screens work out.
    /// </summary>
    public static class PayrollUtility
    {
        /// <summary>
        /// The state code of an address overseas.
        /// </summary>
        private const string OverseasState = "OTH";

        private const string OverseasPostcode = "9999";

        /// <summary>
        /// The postcode ranges of each state, lowest and highest, both included.
        /// </summary>
        private static readonly Dictionary<string, int[][]> StatePostcodeRanges = new Dictionary<string, int[][]>
        {
            { "ACT", new[] { new[] { 200, 299 }, new[] { 2600, 2618 }, new[] { 2900, 2920 } } },
            { "NSW", new[] { new[] { 1000, 2599 }, new[] { 2619, 2899 }, new[] { 2921, 2999 } } },
            { "NT", new[] { new[] { 800, 999 } } },
            { "QLD", new[] { new[] { 4000, 4999 }, new[] { 9000, 9999 } } },
            { "SA", new[] { new[] { 5000, 5999 } } },
            { "TAS", new[] { new[] { 7000, 7999 } } },
            { "VIC", new[] { new[] { 3000, 3999 }, new[] { 8000, 8999 } } },
            { "WA", new[] { new[] { 6000, 6999 } } },
        };

        /// <summary>
        /// The area codes a phone or fax number may start with: the four landline areas and mobiles.
        /// </summary>
        private static readonly string[] StdCodes = { "02", "03", "04", "07", "08" };

        private static readonly int[] AbnWeights = { 10, 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 };

        private static readonly int[] WpnWeights = { 1, 4, 3, 7, 5, 8, 6, 9, 10 };

        /// <summary>
        /// True for the code of an Australian state or territory (ACT, NSW, NT, QLD, SA, TAS, VIC,
        /// WA) or "OTH" for overseas.
        /// </summary>
        public static bool StateIsValid(string state)
        {
            return state == OverseasState || (state != null && StatePostcodeRanges.ContainsKey(state));
        }

        /// <summary>
        /// False when a four-digit postcode lies outside the ranges of the state, e.g. "3000" for
        /// NSW; an overseas address allows only "9999". A blank state or postcode, or an unknown
        /// state, is left to the checks that report those.
        /// </summary>
        public static bool PostCodeAllowed(string state, string postcode)
        {
            if (string.IsNullOrWhiteSpace(state) || string.IsNullOrWhiteSpace(postcode))
            {
                return true;
            }
            if (state == OverseasState)
            {
                return postcode == OverseasPostcode;
            }
            int[][] ranges;
            if (!StatePostcodeRanges.TryGetValue(state, out ranges))
            {
                return true;
            }
            int number;
            if (postcode.Length != 4 || !postcode.All(char.IsDigit) || !int.TryParse(postcode, out number))
            {
                return false;
            }
            return ranges.Any(r => number >= r[0] && number <= r[1]);
        }

        /// <summary>
        /// True when an overseas address ("OTH") has no country.
        /// </summary>
        public static bool CountryRequired(string state, string country)
        {
            return state == OverseasState && string.IsNullOrWhiteSpace(country);
        }

        /// <summary>
        /// True when the country does not fit the state: an overseas address ("OTH") in Australia,
        /// or an Australian state with a country other than Australia.
        /// </summary>
        public static bool CountryIsNotValid(string state, string country)
        {
            if (string.IsNullOrWhiteSpace(country))
            {
                return false;
            }
            var isAustralia = string.Equals(country.Trim(), "Australia", StringComparison.OrdinalIgnoreCase);
            if (state == OverseasState)
            {
                return isAustralia;
            }
            return !isAustralia;
        }

        /// <summary>
        /// True when a phone or fax number starts with an area code (02, 03, 07, 08) or a mobile
        /// code (04), spaces ignored; a blank number passes (the required check reports it).
        /// </summary>
        public static bool IsValidStd(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                return true;
            }
            var digits = number.Replace(" ", "");
            return StdCodes.Any(code => digits.StartsWith(code, StringComparison.Ordinal));
        }

        /// <summary>
        /// True for an ABN of 11 digits whose check digits hold (take 1 from the first digit, weigh
        /// the digits 10, 1, 3, 5, ... 19: the sum divides by 89), or a withholding payer number of
        /// 9 digits whose check digits hold (weights 1, 4, 3, 7, 5, 8, 6, 9, 10: the sum divides by
        /// 11). Spaces are ignored; anything else fails.
        /// </summary>
        public static bool IsValidAbn(string abnOrWpn)
        {
            if (string.IsNullOrWhiteSpace(abnOrWpn))
            {
                return false;
            }
            var digits = abnOrWpn.Replace(" ", "");
            if (!digits.All(c => c >= '0' && c <= '9'))
            {
                return false;
            }
            var values = digits.Select(c => c - '0').ToArray();
            if (values.Length == AbnWeights.Length)
            {
                values[0] -= 1;
                return values.Select((v, i) => v * AbnWeights[i]).Sum() % 89 == 0;
            }
            if (values.Length == WpnWeights.Length)
            {
                return values.Select((v, i) => v * WpnWeights[i]).Sum() % 11 == 0;
            }
            return false;
        }

        /// <summary>
        /// How many pays a year a pay frequency gives, by its number: 1 weekly, 2 fortnightly,
        /// 3 twice a month, 4 monthly; any other number pays once a year.
        /// </summary>
        public static decimal NumberOfPaysPerYear(int payFrequency)
        {
            switch (payFrequency)
            {
                case 1:
                    return 52m;
                case 2:
                    return 26m;
                case 3:
                    return 24m;
                case 4:
                    return 12m;
                default:
                    return 1m;
            }
        }

        /// <summary>
        /// The payroll year a back-filled history starts in, as shown beside it: "2023/2024" for
        /// payroll year 2024; empty when there is none.
        /// </summary>
        public static string GenerateBackFillYearText(int? backFillYear)
        {
            if (!backFillYear.HasValue || backFillYear.Value <= 0)
            {
                return string.Empty;
            }
            return string.Format("{0}/{1}", backFillYear.Value - 1, backFillYear.Value);
        }
    }
}
