// Business-layer stand-in.
namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Codes of the business layer's own validation findings.
    /// </summary>
    public enum ValidationCodes
    {
        None,
        ValueError_Empty_Email = 1001,
        ValueError_Empty_FamilyName,
        ValueError_Empty_FirstName,
        ValueError_Invalid_Email,
        ValueError_Invalid_FamilyName,
        ValueError_Invalid_FirstName,
        ValueError_Invalid_PhoneNumber,
        PayrunTaxTableYearMismatch,
        PayDateIsIccVersion7RatesActiveDate,
        NetAmountIsLessThanZeroForChequeGeneration,
        NetAmountIsZeroForChequeGeneration,
    }
}
