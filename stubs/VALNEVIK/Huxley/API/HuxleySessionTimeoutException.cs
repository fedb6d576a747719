// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Thrown when the sign-in session of a company file has timed out.
    /// </summary>
    public class HuxleySessionTimeoutException : Exception
    {
        public HuxleySessionTimeoutException()
        {
        }

        public HuxleySessionTimeoutException(string message)
            : base(message)
        {
        }
    }
}
