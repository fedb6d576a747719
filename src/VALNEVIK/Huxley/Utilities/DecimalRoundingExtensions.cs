namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// The rounding of <see cref="RoundingUtility"/>, called on the amount.
    /// </summary>
    public static class DecimalRoundingExtensions
    {
        public static decimal RoundCurrency(this decimal amount)
        {
            return RoundingUtility.RoundCurrency(amount);
        }

        public static decimal RoundLocalCurrency(this decimal amount)
        {
            return RoundingUtility.RoundLocalCurrency(amount);
        }
    }
}
