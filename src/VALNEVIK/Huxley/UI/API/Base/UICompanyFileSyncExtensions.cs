using Huxley.Sync.Client;
using VALNEVIK.Huxley.Collaboration.Interfaces;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Syncing a company file with its online file.
    /// </summary>
    public static class UICompanyFileSyncExtensions
    {
        /// <summary>
        /// A file sync service over the application's online sync and file services.
        /// </summary>
        public static IFileSyncService GetFileSyncService(this IUICompanyFile companyFile)
        {
            return new FileSyncService(companyFile.Application.CreateCollabService<ICloudSyncService>(),
                companyFile.Application.CreateCollabService<ICloudFileClientService>());
        }
    }
}
