// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Collaboration.Interfaces
{
    /// <summary>
    /// The online service's side of keeping a local copy of an online file in step.
    /// </summary>
    public interface ICloudSyncService
    {
        /// <summary>
        /// The online file's current revision.
        /// </summary>
        long GetCurrentRevision(Guid companyFileId);
    }
}
