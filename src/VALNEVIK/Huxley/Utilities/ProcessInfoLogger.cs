using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Writes what describes the running program, for diagnostics: the process, the runtime, the
    /// operating system and the assemblies loaded.
    /// </summary>
    public static class ProcessInfoLogger
    {
        private const string FileName = "ProcessInfo.log";

        /// <summary>
        /// Writes the process information into <paramref name="folder"/>, replacing what an
        /// earlier call wrote there.
        /// </summary>
        public static void WriteLog(string folder)
        {
            using (var process = Process.GetCurrentProcess())
            using (var writer = new StreamWriter(Path.Combine(folder, FileName), false))
            {
                writer.WriteLine("Written: {0:u}", DateTime.UtcNow);
                writer.WriteLine("Process: {0} ({1})", process.ProcessName, process.Id);
                writer.WriteLine("Started: {0:u}", process.StartTime.ToUniversalTime());
                writer.WriteLine("Working set: {0} bytes", process.WorkingSet64);
                writer.WriteLine("Runtime: {0}", Environment.Version);
                writer.WriteLine("Operating system: {0}{1}", Environment.OSVersion, Environment.Is64BitProcess ? " (64-bit process)" : string.Empty);
                writer.WriteLine("Processors: {0}", Environment.ProcessorCount);
                writer.WriteLine("Assemblies:");
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Select(x => x.FullName).OrderBy(x => x))
                {
                    writer.WriteLine("  {0}", assembly);
                }
            }
        }
    }
}
