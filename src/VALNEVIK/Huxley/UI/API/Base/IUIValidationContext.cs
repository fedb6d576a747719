namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Whether wrappers of a context validate: enabled, suspended or disabled.
    /// </summary>
    public interface IUIValidationContext
    {
    }
}
