using System.Globalization;
using System.Text.RegularExpressions;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Text helpers.
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// The part of the text after the last delimiter, for example "12345" for "ABC/12345";
        /// the whole text when it holds no delimiter.
        /// </summary>
        public static string GetEndOfStringAfterDelimiter(string text, char delimiter)
        {
            if (text == null)
            {
                return null;
            }
            var index = text.LastIndexOf(delimiter);
            return index < 0 ? text : text.Substring(index + 1);
        }

        /// <summary>
        /// The number written with leading zeros up to the given number of digits, for example 7
        /// with 4 digits gives "0007". A longer number is written whole.
        /// </summary>
        public static string PrefixIntWithZeros(int value, int digits)
        {
            return value.ToString(CultureInfo.InvariantCulture).PadLeft(digits, '0');
        }

        /// <summary>
        /// The text trimmed, with each run of spaces, tabs or line breaks inside it written as one
        /// space, for example "  12   Main  St " gives "12 Main St". Null stays null.
        /// </summary>
        public static string RemoveExtraSpaces(string text)
        {
            if (text == null)
            {
                return null;
            }
            return Regex.Replace(text.Trim(), @"\s+", " ");
        }
    }
}
