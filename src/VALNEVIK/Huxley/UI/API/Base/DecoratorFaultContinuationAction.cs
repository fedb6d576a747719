namespace VALNEVIK.Huxley.UI.API.Base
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

        /// <summary>The failure goes to the caller, which handles it later; it is not reported now.</summary>
        Postpone,

        /// <summary>The failure goes to the caller unreported.</summary>
        Ignore,
    }
}
