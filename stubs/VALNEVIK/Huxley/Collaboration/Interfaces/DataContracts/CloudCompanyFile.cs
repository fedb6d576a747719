// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// A company file kept online, as the cloud file service lists it.
    /// </summary>
    public class CloudCompanyFile
    {
        public Guid Id { get; set; }

        public ServiceLocationTraits ServiceLocationTraits { get; set; }
    }
}
