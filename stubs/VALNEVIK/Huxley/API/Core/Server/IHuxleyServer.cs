// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Connection;

namespace VALNEVIK.Huxley.API.Core.Server
{
    public interface IHuxleyServer
    {
        string Name { get; }

        bool IsLocal { get; }

        IRemoteConnectionManager RemoteConnectionManager { get; }

        IList<IHuxleyDatabaseInformation> Databases { get; }

        bool IsValid { get; }

        bool IsDefault { get; }

        bool HaveAccessed { get; }
    }
}
