// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;

namespace VALNEVIK.Huxley.Collaboration.Interfaces
{
    public interface ICloudFileClientService
    {
        IEnumerable<CloudCompanyFile> ListCompanyFiles();
    }
}
