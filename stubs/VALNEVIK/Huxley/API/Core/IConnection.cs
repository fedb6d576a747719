// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// Where a company file is: a library path for a local file, or a server and database.
    /// </summary>
    public interface IConnection
    {
        string LibraryPath { get; }

        string Server { get; }

        int PortNo { get; }

        string Database { get; }

        bool IsCloudConnection { get; }

        bool IsForInProcOrNetworkMode { get; }

        Guid GetCompanyFileId();
    }
}
