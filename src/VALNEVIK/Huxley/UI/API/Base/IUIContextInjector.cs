namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Takes the context a wrapper works in.
    /// </summary>
    public interface IUIContextInjector
    {
        void SetContext(IUIContext context);
    }
}
