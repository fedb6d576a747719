// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What the online file service holds, on this machine: the online files, the containers
    /// opened for uploads and downloads (folders under the temp folder), the backups being
    /// prepared and the restores run, and this machine's sync links.
    /// </summary>
    public static class OnlineStore
    {
        public static readonly object Mutex = new object();

        public static Dictionary<Guid, OnlineFile> Files { get; } = new Dictionary<Guid, OnlineFile>();

        public static Dictionary<Guid, SyncLink> Links { get; } = new Dictionary<Guid, SyncLink>();

        /// <summary>
        /// Backups being prepared, by request: the container they go to and whether cancelled.
        /// </summary>
        public static Dictionary<Guid, Tuple<string, bool>> BackupRequests { get; } = new Dictionary<Guid, Tuple<string, bool>>();

        /// <summary>
        /// Restores run, by row key: the online file restored.
        /// </summary>
        public static Dictionary<Guid, Guid> Restores { get; } = new Dictionary<Guid, Guid>();

        public static string Folder => Path.Combine(Path.GetTempPath(), "HuxleyOnline");

        public static string ContainerPath(Guid containerId)
        {
            return Path.Combine(Folder, containerId.ToString("N"));
        }
    }
}
