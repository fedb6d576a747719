namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Whether a context may drop its loaded container.
    /// </summary>
    public enum ContextResetStatus
    {
        CanReset,
        CannotReset
    }
}
