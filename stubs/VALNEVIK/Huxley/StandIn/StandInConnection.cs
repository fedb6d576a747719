// Business-layer stand-in.
using System;
using System.IO;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A connection to a company file at a local path, opened in this process.
    /// </summary>
    public class StandInConnection : IConnection
    {
        public StandInConnection(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentNullException(nameof(path));
            LibraryPath = Path.GetFullPath(path);
        }

        public string LibraryPath { get; }

        public string Server => Environment.MachineName;

        public int PortNo => 0;

        public string Database => Path.GetFileName(LibraryPath);

        public bool IsCloudConnection => false;

        public bool IsForInProcOrNetworkMode => true;

        public Guid GetCompanyFileId()
        {
            // Only cloud files have an id on the file server.
            return Guid.Empty;
        }
    }
}
