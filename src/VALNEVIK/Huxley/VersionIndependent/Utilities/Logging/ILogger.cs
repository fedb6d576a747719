using System;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    public interface ILogger
    {
        void Error(string message, Exception exception = null);

        void ErrorException(string message, Exception exception);

        void WarningException(string message, Exception exception);

        void InformationException(string message, Exception exception);

        /// <summary>
        /// Logs a message made from a format and its arguments.
        /// </summary>
        void Information(string format, params object[] args);
    }
}
