// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.StandIn;

namespace Huxley.Sync.Client
{
    /// <summary>
    /// Works out how a local copy of an online file stands from this machine's sync link and the
    /// online file's revision.
    /// </summary>
    public class FileSyncService : IFileSyncService
    {
        private readonly ICloudSyncService _cloudSyncService;
        private readonly ICloudFileClientService _cloudFileClientService;

        public FileSyncService(ICloudSyncService cloudSyncService, ICloudFileClientService cloudFileClientService)
        {
            _cloudSyncService = cloudSyncService;
            _cloudFileClientService = cloudFileClientService;
        }

        public SyncDetails DetermineSyncDetailsFromCompanyFile(IIntCompanyFile companyFile)
        {
            var details = new SyncDetails
            {
                CompanyFileId = companyFile.Id,
                OnlineRevision = _cloudSyncService.GetCurrentRevision(companyFile.Id),
            };
            lock (OnlineStore.Mutex)
            {
                if (OnlineStore.Links.TryGetValue(companyFile.Id, out var link))
                {
                    details.LocalFilePath = link.LocalFilePath;
                    details.CheckOutRevision = link.CheckOutRevision;
                    details.LastSynced = link.LastSynced;
                }
            }
            return details;
        }
    }
}
