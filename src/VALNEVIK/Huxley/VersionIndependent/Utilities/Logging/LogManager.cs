/*
 * Builds a logger for each requesting class, named by reading the caller's stack frame. Each level
 * method formats one line and sends it to Trace.WriteLine, so the configured trace listeners
 * decide where entries go.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    /// <summary>
    /// Hands out loggers named after the class asking for one. Entries go to the trace listeners
    /// of the process.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Without NoInlining this method could be inlined into its caller, and frame 1 would then
        /// be the caller's caller, naming the wrong class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetCurrentClassLogger()
        {
            // Frame 1 is the method that called this one; when its method or declaring type is
            // missing, the logger is named "Unknown".
            var callingType = new StackFrame(1, false).GetMethod()?.DeclaringType;
            return new TraceLogger(callingType != null ? callingType.FullName : "Unknown");
        }

        private class TraceLogger : ILogger
        {
            private readonly string _name;

            public TraceLogger(string name)
            {
                _name = name;
            }

            public void Error(string message, Exception exception = null)
            {
                Write("Error", message, exception);
            }

            public void ErrorException(string message, Exception exception)
            {
                Write("Error", message, exception);
            }

            public void WarningException(string message, Exception exception)
            {
                Write("Warning", message, exception);
            }

            public void InformationException(string message, Exception exception)
            {
                Write("Information", message, exception);
            }

            public void Information(string format, params object[] args)
            {
                // The format is filled in before writing, so mismatched braces or too few
                // arguments throw FormatException here rather than logging.
                Write("Information", string.Format(format, args), null);
            }

            private void Write(string level, string message, Exception exception)
            {
                // A line looks like "<UTC time in sortable u form> Warning Some.Namespace.Class:
                // message", with the exception's ToString appended after a space when one is
                // given.
                var text = exception == null
                    ? string.Format("{0:u} {1} {2}: {3}", DateTime.UtcNow, level, _name, message)
                    : string.Format("{0:u} {1} {2}: {3} {4}", DateTime.UtcNow, level, _name, message, exception);
                Trace.WriteLine(text);
            }
        }
    }
}
