using System;

namespace VALNEVIK.Huxley.Utilities
{
    public static class RoundingUtility
    {
        /// <summary>
        /// Rounds an amount to the cents of the local currency, halves away from zero.
        /// </summary>
        public static decimal RoundLocalCurrency(decimal amount)
        {
            return Math.Round(amount, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds to the given number of decimal places, halves away from zero.
        /// </summary>
        public static decimal Round(decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
