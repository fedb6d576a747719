// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// A record read from the business layer is not in the shape the caller expects.
    /// </summary>
    public class HuxleyDataException : Exception
    {
        public HuxleyDataException(ExceptionCodes code, string message)
            : base(message)
        {
            Code = code;
        }

        public ExceptionCodes Code { get; }
    }
}
