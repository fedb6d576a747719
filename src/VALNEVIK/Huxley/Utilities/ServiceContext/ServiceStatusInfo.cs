/*
 * Checks for the local server processes by looking up running processes by name, not by querying a
 * service manager. The complete-set check combines the shared locator and library check with the
 * per-version check.
 */
using System;
using System.Diagnostics;

namespace VALNEVIK.Huxley.Utilities.ServiceContext
{
    /// <summary>
    /// Looks for the local server processes: one company-file server per program version (major
    /// and minor), and the server locator and library server shared by all versions.
    /// </summary>
    public class ServiceStatusInfo : IServiceStatusInfo
    {
        private const string VersionedServerProcessName = "VALNEVIK.Huxley.Server.{0}.{1}";
        private const string LocatorServerProcessName = "VALNEVIK.Huxley.ServerLocator";
        private const string LibraryServerProcessName = "VALNEVIK.Huxley.LibraryServer";

        public bool IsLocalVersionedServerRunning(Version version)
        {
            if (version == null)
            {
                return false;
            }

            return IsRunning(string.Format(VersionedServerProcessName, version.Major, version.Minor));
        }

        public bool AreLocatorAndLibraryServersRunning
        {
            // Both shared servers must be found; the library lookup is skipped when the locator is
            // absent.
            get { return IsRunning(LocatorServerProcessName) && IsRunning(LibraryServerProcessName); }
        }

        public bool AreCompleteSetOfLocalServersRunning(Version version)
        {
            // The versioned check runs only after both shared servers are found.
            return AreLocatorAndLibraryServersRunning && IsLocalVersionedServerRunning(version);
        }

        private static bool IsRunning(string processName)
        {
            // The lookup matches the process name without its ".exe" extension.
            var processes = Process.GetProcessesByName(processName);
            foreach (var process in processes)
            {
                // Each process handle is released at once; the array length stays valid after
                // disposal.
                process.Dispose();
            }

            return processes.Length > 0;
        }
    }
}
