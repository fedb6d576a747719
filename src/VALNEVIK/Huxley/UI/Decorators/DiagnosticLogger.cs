using System;
using System.IO;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// The diagnostics log of a session: a file opened in the log folder while diagnostics mode is
    /// on, and closed when it is suspended.
    /// </summary>
    public static class DiagnosticLogger
    {
        private const string FileNameFormat = "Diagnostics_{0:yyyyMMdd_HHmmss}.log";

        private static readonly object Lock = new object();
        private static StreamWriter _writer;

        /// <summary>
        /// Opens a new diagnostics log in <paramref name="folder"/>. Returns false when the log
        /// cannot be written there; a log already open stays in use.
        /// </summary>
        public static bool InitiateDiagnostics(string folder)
        {
            lock (Lock)
            {
                if (_writer != null)
                {
                    return true;
                }

                try
                {
                    var path = Path.Combine(folder, string.Format(FileNameFormat, DateTime.Now));
                    _writer = new StreamWriter(path, true) { AutoFlush = true };
                    _writer.WriteLine("{0:u} Diagnostics started", DateTime.UtcNow);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
                {
                    _writer = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes a line to the diagnostics log, if one is open.
        /// </summary>
        public static void WriteLine(string text)
        {
            lock (Lock)
            {
                _writer?.WriteLine("{0:u} {1}", DateTime.UtcNow, text);
            }
        }

        /// <summary>
        /// Closes the diagnostics log, if one is open.
        /// </summary>
        public static void SuspendDiagnostics()
        {
            lock (Lock)
            {
                if (_writer == null)
                {
                    return;
                }

                _writer.WriteLine("{0:u} Diagnostics suspended", DateTime.UtcNow);
                _writer.Dispose();
                _writer = null;
            }
        }
    }
}
