// Business-layer stand-in.
namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The codes of the rules the stand-in services check (zero means no finding); they are the
    /// PrimaryCode of a validation result.
    /// </summary>
    public enum RuleCode
    {
        None,
        StringRequired,
        EmailAddressNotValid,
        RecordMissing,
        Required = 1001,
        NotUnique = 1002,
        OutOfRange = 1003,
        OutOfBalance = 1004,
        TooFewLines = 1005,
    }
}
