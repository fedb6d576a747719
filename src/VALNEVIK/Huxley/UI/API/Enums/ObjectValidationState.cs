namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Whether wrappers validate.
    /// </summary>
    public enum ObjectValidationState
    {
        Enabled,
        Suspended,
        Disabled
    }
}
