namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// What to do after a call through a decorator failed.
    /// </summary>
    public enum DecoratorFaultContinuationAction
    {
        /// <summary>The failure carries on to the caller.</summary>
        Continue,

        /// <summary>The call is made again.</summary>
        Retry,
    }
}
