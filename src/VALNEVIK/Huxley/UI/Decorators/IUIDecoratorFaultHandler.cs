namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// Receives the faults of calls made through decorators.
    /// </summary>
    public interface IUIDecoratorFaultHandler
    {
        void InvokeOnDecoratorFault(DecoratorFaultArgs e);
    }
}
