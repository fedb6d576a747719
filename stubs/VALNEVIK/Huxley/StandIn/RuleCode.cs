// Business-layer stand-in.
namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The codes of the rules the stand-in services check (zero means no finding).
    /// </summary>
    public enum RuleCode
    {
        None,
        StringRequired,
        EmailAddressNotValid,
        RecordMissing,
    }
}
