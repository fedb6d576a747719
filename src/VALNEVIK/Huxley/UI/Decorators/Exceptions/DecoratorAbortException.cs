using System;

namespace VALNEVIK.Huxley.UI.Decorators.Exceptions
{
    /// <summary>
    /// Raised when a decorated call is abandoned, so that the operation around it stops.
    /// </summary>
    [Serializable]
    public class DecoratorAbortException : Exception
    {
        public DecoratorAbortException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
