using System;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// A failed call through a decorator: the error, how many times the call was already retried,
    /// and what the handlers decide to do next.
    /// </summary>
    public class DecoratorFaultArgs : EventArgs
    {
        public DecoratorFaultArgs(Exception exception, int retryAttempts)
        {
            Exception = exception;
            RetryAttempts = retryAttempts;
            ContinuationAction = DecoratorFaultContinuationAction.Continue;
        }

        public Exception Exception { get; }

        public int RetryAttempts { get; }

        public DecoratorFaultContinuationAction ContinuationAction { get; set; }
    }
}
