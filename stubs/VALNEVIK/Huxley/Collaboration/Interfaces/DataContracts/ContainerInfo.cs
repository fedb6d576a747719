// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// A container the online service opened for an upload.
    /// </summary>
    public class ContainerInfo
    {
        public Guid ContainerId { get; set; }

        public string ContainerUri { get; set; }

        public string SharedAccessKey { get; set; }
    }
}
