using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Takes apart an address written as a block of lines.
    /// </summary>
    public static class AddressLinesUtility
    {
        /// <summary>
        /// A line that ends in a state code and a four-digit postcode, e.g. "Sydney NSW 2000".
        /// </summary>
        private static readonly Regex LocalityLine = new Regex(@"^(?<suburb>.*?)[\s,]+(?<state>[A-Za-z]{2,3})[\s,]+(?<postcode>\d{4})$");

        /// <summary>
        /// Splits an address block into its fields. The last line that ends in a state and a
        /// postcode gives the suburb, state and postcode; the lines before it are the street (the
        /// first is Line1, the rest joined with ", " are Line2) and the lines after it the country.
        /// Without such a line the first line is Line1 and the rest Line2. Blank lines are skipped;
        /// a null or blank address gives empty fields.
        /// </summary>
        public static AddressLinesBlock GetAddressLinesBlock(string address)
        {
            var block = new AddressLinesBlock();
            if (string.IsNullOrWhiteSpace(address))
            {
                return block;
            }

            var lines = address.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None)
                .Select(l => l.Trim())
                .Where(l => l.Length > 0)
                .ToList();

            var localityIndex = lines.FindLastIndex(l => LocalityLine.IsMatch(l));
            var streetLines = localityIndex < 0 ? lines : lines.Take(localityIndex).ToList();
            if (localityIndex >= 0)
            {
                var match = LocalityLine.Match(lines[localityIndex]);
                block.Suburb = match.Groups["suburb"].Value.Trim();
                block.State = match.Groups["state"].Value.ToUpperInvariant();
                block.Postcode = match.Groups["postcode"].Value;
                block.Country = string.Join(" ", lines.Skip(localityIndex + 1));
            }

            block.Line1 = streetLines.FirstOrDefault();
            block.Line2 = string.Join(", ", streetLines.Skip(1));
            return block;
        }
    }
}
