using System;
using Castle.DynamicProxy;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Decorators.Exceptions;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// Stands around a service: each call runs the behaviours switched on in
    /// <see cref="DecoratorFactory"/>; a failed call is reported as a decorator fault and made
    /// again while a handler asks for a retry. Once its context closes, a failed call is
    /// abandoned with a <see cref="DecoratorAbortException"/>.
    /// </summary>
    public class ServiceDecorator : IInterceptor, IUIDecoratorService
    {
        private readonly Type _serviceType;
        private volatile bool _aborted;

        public ServiceDecorator(Type serviceType)
        {
            _serviceType = serviceType;
        }

        public event Action<DecoratorFaultArgs> OnDecoratorFault;

        public void SetAbort()
        {
            _aborted = true;
        }

        public void Intercept(IInvocation invocation)
        {
            if (invocation.Method.DeclaringType == typeof(IUIDecoratorService))
            {
                invocation.ReturnValue = invocation.Method.Invoke(this, invocation.Arguments);
                return;
            }

            foreach (var behaviour in DecoratorFactory.GetBehaviours())
            {
                behaviour.OnServiceCall(_serviceType, invocation.Method.Name);
            }

            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    invocation.Proceed();
                    return;
                }
                catch (Exception ex) when (!(ex is DecoratorAbortException))
                {
                    if (!_aborted)
                    {
                        var fault = new DecoratorFaultArgs(ex, attempt);
                        OnDecoratorFault?.Invoke(fault);
                        if (fault.ContinuationAction != DecoratorFaultContinuationAction.Retry)
                            throw;
                    }
                    if (_aborted)
                        throw new DecoratorAbortException(ex.Message, ex);
                }
            }
        }
    }
}
