namespace VALNEVIK.Huxley.UI.Decorators
{
    public static class DecoratorFaultProcessor
    {
        /// <summary>
        /// Hands a fault to its handler, which decides whether the call is retried.
        /// </summary>
        public static void ProcessFault(DecoratorFaultArgs e, IUIDecoratorFaultHandler handler)
        {
            if (e == null || handler == null)
                return;

            handler.InvokeOnDecoratorFault(e);
        }
    }
}
