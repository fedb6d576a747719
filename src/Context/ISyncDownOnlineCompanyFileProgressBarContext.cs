/*
 * Declares what a sync-down progress bar context supplies: the file sync service and sync details,
 * plus steps that update the link file and sync records and check out the company file.
 */
using Huxley.Sync.Client;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ISyncDownOnlineCompanyFileProgressBarContext : IUIContext
    {
        IFileSyncService GetFileSyncService();
        SyncDetails GetSyncDetails();
        void RemoveSyncLinkEntry();
        void UpdateLastSynced();
        void CheckOutCompanyFile();
        void UpdateLinkFile();
    }
}
