using System;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// A service wrapped by a decorator, which reports the faults of its calls.
    /// </summary>
    public interface IUIDecoratorService
    {
        event Action<DecoratorFaultArgs> OnDecoratorFault;

        /// <summary>
        /// Stops the service's calls still running or retrying, because its context is closing.
        /// </summary>
        void SetAbort();
    }
}
