using System;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    public interface ILogger
    {
        void Error(string message, Exception exception = null);

        void ErrorException(string message, Exception exception);

        void WarningException(string message, Exception exception);

        void InformationException(string message, Exception exception);
    }
}
