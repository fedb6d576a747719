// Business-layer stand-in.
namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The codes of the stand-in business rules (the PrimaryCode of a validation result; zero
    /// means no finding).
    /// </summary>
    public enum RuleCode
    {
        None = 0,
        Required = 1001,
        NotUnique = 1002,
        OutOfRange = 1003,
        OutOfBalance = 1004,
        TooFewLines = 1005,
        StringRequired = 1006,
        EmailAddressNotValid = 1007,
        RecordMissing = 1008,
    }
}
