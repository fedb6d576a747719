using System;

namespace VALNEVIK.Huxley.UI.Framework.Behaviour
{
    /// <summary>
    /// A named behaviour the decorators add to calls, such as recording service usage.
    /// </summary>
    public interface IDecoratorBehaviour
    {
        string Name { get; }

        /// <summary>
        /// Runs before each call of <paramref name="methodName"/> on a service of <paramref name="serviceType"/>.
        /// </summary>
        void OnServiceCall(Type serviceType, string methodName);
    }
}
