using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class EnumHelperExtensionMethods
    {
        /// <summary>
        /// The text shown for an enum value: its name split into words, for example
        /// "AccountsPayable" gives "Accounts Payable". The wording is the same for every product
        /// profile.
        /// </summary>
        public static string GetLocalisedText(this Enum value, IUIProductProfile profile = null)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var name = value.ToString();
            var text = new StringBuilder(name.Length + 8);
            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                if (i > 0 && char.IsUpper(c) && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]) && char.IsUpper(name[i - 1]))))
                {
                    text.Append(' ');
                }
                else if (i > 0 && char.IsDigit(c) && !char.IsDigit(name[i - 1]))
                {
                    text.Append(' ');
                }

                text.Append(c == '_' ? ' ' : c);
            }

            return text.ToString();
        }

        /// <summary>
        /// The text of one wording variant of an enum value (for example the phase 2 wording of a
        /// reporting category); every variant reads as the value's own text.
        /// </summary>
        public static string GetLocalisedText(this Enum value, IUIProductProfile profile, string variant)
        {
            return GetLocalisedText(value, profile);
        }

        /// <summary>
        /// Each value of the enum type with its number as TValue and its text, in declaration
        /// order.
        /// </summary>
        public static IEnumerable<KeyValueTriplet<Enum, TValue, string>> GetEnumLocalisedValues<TValue>(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>()
                .Select(value => new KeyValueTriplet<Enum, TValue, string>(
                    value,
                    (TValue)Convert.ChangeType(value, typeof(TValue)),
                    value.GetLocalisedText()))
                .ToList();
        }
    }
}
