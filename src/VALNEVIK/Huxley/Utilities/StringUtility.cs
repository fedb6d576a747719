using System.Globalization;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Text helpers.
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// The number written with leading zeros up to the given number of digits, for example 7
        /// with 4 digits gives "0007". A longer number is written whole.
        /// </summary>
        public static string PrefixIntWithZeros(int value, int digits)
        {
            return value.ToString(CultureInfo.InvariantCulture).PadLeft(digits, '0');
        }
    }
}
