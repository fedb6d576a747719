// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Services.Core
{
    /// <summary>
    /// The links on this machine between online company files and their local copies.
    /// </summary>
    public interface ISyncLinkCreationService : IServiceBase
    {
        string GetLocalFilePathForOnlineFile(Guid companyFileId);

        void RemoveSyncLinkEntry(Guid companyFileId, string localFilePath);

        void UpdateLastSynced(Guid companyFileId, DateTime lastSynced);

        void CheckOutOnlineFile(Guid companyFileId, long checkOutRevision);
    }
}
