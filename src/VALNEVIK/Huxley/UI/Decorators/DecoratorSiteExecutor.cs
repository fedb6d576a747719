using System;
using System.Runtime.ExceptionServices;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// Runs a call on a business object on behalf of a context. A failure is reported to the
    /// context as a decorator fault; the call is made again while a handler asks for a retry,
    /// otherwise the failure is rethrown as it was.
    /// </summary>
    public static class DecoratorSiteExecutor
    {
        public static TResult ExecuteWithReturn<TTarget, TResult>(TTarget target, Func<TTarget, TResult> call, IUIContext context)
        {
            if (call == null)
                throw new ArgumentNullException(nameof(call));

            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return call(target);
                }
                catch (Exception ex)
                {
                    if (!ShouldRetry(ex, attempt, context))
                    {
                        ExceptionDispatchInfo.Capture(ex).Throw();
                        throw;
                    }
                }
            }
        }

        public static void ExecuteVoidReturn<TTarget>(TTarget target, Action<TTarget> call, IUIContext context)
        {
            if (call == null)
                throw new ArgumentNullException(nameof(call));

            ExecuteWithReturn(target, x =>
            {
                call(x);
                return true;
            }, context);
        }

        private static bool ShouldRetry(Exception exception, int attempt, IUIContext context)
        {
            var handler = context as IUIDecoratorFaultHandler;
            if (handler == null)
                return false;

            var fault = new DecoratorFaultArgs(exception, attempt);
            DecoratorFaultProcessor.ProcessFault(fault, handler);

            return fault.ContinuationAction == DecoratorFaultContinuationAction.Retry;
        }
    }
}
