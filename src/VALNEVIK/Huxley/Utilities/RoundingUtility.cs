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
        /// Rounds an amount to cents, halves away from zero.
        /// </summary>
        public static decimal RoundCurrency(decimal amount)
        {
            return Math.Round(amount, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds to the given number of decimal places (cents when not given), halves away from zero.
        /// </summary>
        public static decimal Round(decimal value, int decimals = 2)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds a unit price to the six decimal places unit prices are kept in, halves away from zero.
        /// </summary>
        public static decimal RoundUnitAmount(decimal amount)
        {
            return Math.Round(amount, 6, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Cuts the value off after the given number of decimal places (cents when not given).
        /// </summary>
        public static decimal Truncate(decimal value, int decimals = 2)
        {
            var factor = (decimal)Math.Pow(10, decimals);
            return Math.Truncate(value * factor) / factor;
        }
    }
}
