namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Whether a context may drop its loaded container; it may unless the status is CannotReset.
    /// </summary>
    public enum ContextResetStatus
    {
        CannotReset = 1
    }
}
