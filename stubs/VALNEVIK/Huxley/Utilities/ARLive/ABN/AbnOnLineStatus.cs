// Business-layer stand-in.
namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// The outcome of looking a business number up online.
    /// </summary>
    public enum AbnOnLineStatus
    {
        NotChecked,
        RequestFailed,
        NotExists,
        Invalid,
        Throttled,
    }
}
