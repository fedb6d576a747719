namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// What an online look-up of a business number found.
    /// </summary>
    public enum AbnOnLineStatus
    {
        NotChecked,
        Valid,
        Invalid,
        NotExists,
        RequestFailed,
        Throttled,
    }
}
