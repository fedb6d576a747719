// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Thrown when the company file is locked by another user or process.
    /// </summary>
    public class FileLockedException : Exception
    {
        public FileLockedException()
        {
        }

        public FileLockedException(string message)
            : base(message)
        {
        }
    }
}
