namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// What an online look-up of a business number found.
    /// The outcome of looking a business number up online.
    /// </summary>
    public enum AbnOnLineStatus
    {
        NotChecked,
        Valid,
        Invalid,
        NotExists,
        RequestFailed,
        RequestFailed,
        NotExists,
        Invalid,
        Throttled,
    }
}
