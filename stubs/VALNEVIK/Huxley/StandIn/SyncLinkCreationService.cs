// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// This machine's sync links, in <see cref="OnlineStore"/>. A link is made when an online
    /// file is checked out to its local copy: the company file open here under the same id.
    /// </summary>
    public class SyncLinkCreationService : ISyncLinkCreationService
    {
        public string GetLocalFilePathForOnlineFile(Guid companyFileId)
        {
            lock (OnlineStore.Mutex)
            {
                return OnlineStore.Links.TryGetValue(companyFileId, out var link) ? link.LocalFilePath : null;
            }
        }

        public void RemoveSyncLinkEntry(Guid companyFileId, string localFilePath)
        {
            lock (OnlineStore.Mutex)
            {
                if (OnlineStore.Links.TryGetValue(companyFileId, out var link) && string.Equals(link.LocalFilePath, localFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    OnlineStore.Links.Remove(companyFileId);
                }
            }
        }

        public void UpdateLastSynced(Guid companyFileId, DateTime lastSynced)
        {
            lock (OnlineStore.Mutex)
            {
                if (OnlineStore.Links.TryGetValue(companyFileId, out var link))
                {
                    link.LastSynced = lastSynced;
                }
            }
        }

        public void CheckOutOnlineFile(Guid companyFileId, long checkOutRevision)
        {
            lock (OnlineStore.Mutex)
            {
                OnlineStore.Links[companyFileId] = new SyncLink
                {
                    CompanyFileId = companyFileId,
                    LocalFilePath = StandInApplication.FindLocalFilePath(companyFileId),
                    CheckOutRevision = checkOutRevision,
                };
            }
        }
    }
}
