using System.Globalization;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Checks amounts typed as text.
    /// </summary>
    public static class ValidateAmounts
    {
        /// <summary>
        /// A bank rule amount condition lists one or more amounts separated by commas; each must
        /// be a number.
        /// </summary>
        public static bool ValidateBankRuleConditionAmounts(string amounts)
        {
            if (string.IsNullOrWhiteSpace(amounts))
            {
                return false;
            }

            return amounts.Split(',').All(a => decimal.TryParse(a.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out _));
        }
    }
}
