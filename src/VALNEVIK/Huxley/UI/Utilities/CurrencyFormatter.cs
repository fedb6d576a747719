using System;
using System.Globalization;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Formats an amount with a .NET numeric format string such as "C2".
    /// </summary>
    public class CurrencyFormatter : ICustomFormatter
    {
        /// <summary>
        /// The amount in the given format, read with the given provider or else the current
        /// culture; a value that is not formattable is shown as it is.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            var provider = formatProvider ?? CultureInfo.CurrentCulture;
            return arg is IFormattable formattable ? formattable.ToString(format, provider) : Convert.ToString(arg, provider);
        }
    }
}
