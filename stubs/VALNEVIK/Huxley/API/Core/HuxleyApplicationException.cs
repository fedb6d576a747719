// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    public class HuxleyApplicationException : Exception
    {
        public HuxleyApplicationException(ExceptionCodes code)
            : base(code.ToString())
        {
            Code = code;
        }

        public HuxleyApplicationException(ExceptionCodes code, string message)
            : base(message)
        {
            Code = code;
        }

        public HuxleyApplicationException(ExceptionCodes code, string message, params string[] details)
            : base(message)
        {
            Code = code;
            Details = details;
        }

        public ExceptionCodes Code { get; }

    public string[] Details { get; }
    }
}
