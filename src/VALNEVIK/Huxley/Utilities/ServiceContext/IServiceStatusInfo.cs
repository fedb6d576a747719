using System;

namespace VALNEVIK.Huxley.Utilities.ServiceContext
{
    /// <summary>
    /// Tells which of the local company-file servers are running on this machine.
    /// </summary>
    public interface IServiceStatusInfo
    {
        bool IsLocalVersionedServerRunning(Version version);

        bool AreLocatorAndLibraryServersRunning { get; }

        bool AreCompleteSetOfLocalServersRunning(Version version);
    }
}
