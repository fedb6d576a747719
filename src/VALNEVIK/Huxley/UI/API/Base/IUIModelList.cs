namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A bindable list of wrappers that share one context.
    /// </summary>
    public interface IUIModelList : IUIContextInjector
    {
    }
}
