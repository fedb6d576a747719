// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// Rules on a tax code's calculation method (<see cref="ITaxCode.CalculationMethod"/>).
    /// </summary>
    public static class TaxCodeCalculationMethod
    {
        /// <summary>
        /// The plain method: a rate on the amount. A code with no method set uses it.
        /// </summary>
        public const string Rate = "Rate";

        /// <summary>
        /// Only the plain rate works on amounts in a foreign currency; any other method works on
        /// local-currency amounts and is not allowed on a foreign transaction.
        /// </summary>
        public static bool NotAllowedForForeignTransaction(string calculationMethod)
        {
            return !string.IsNullOrEmpty(calculationMethod) && calculationMethod != Rate;
        }
    }
}
