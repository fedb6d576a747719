using System;

namespace VALNEVIK.Huxley.Utilities.General
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The number behind an enum value.
        /// </summary>
        public static int GetUnderlyingEnumValue(this Enum value)
        {
            return Convert.ToInt32(value);
        }
    }
}
