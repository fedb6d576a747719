/*
 * Backs the progress screen for syncing an online company file down to the local machine. It
 * exposes each step as a separate call: read the sync details, check the file out in the cloud,
 * record the checkout revision in the local sync link, stamp the last-synced time, or remove the
 * link. Every call works from the current company file's Id. Cloud calls go through a
 * collaboration file client service, and local link calls go through a sync link service created
 * by the application.
 */
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using Huxley.Sync.Client;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class SyncDownOnlineCompanyFileProgressBarContext : UIContext, ISyncDownOnlineCompanyFileProgressBarContext
    {
        public SyncDownOnlineCompanyFileProgressBarContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public SyncDownOnlineCompanyFileProgressBarContext(IUIApplication application) : base(application)
        {
        }

        public IFileSyncService GetFileSyncService()
        {
            return CompanyFile.GetFileSyncService();
        }

        public SyncDetails GetSyncDetails()
        {
            // The sync details are worked out from the business object of the company file, using
            // the file sync service that the company file provides.
            return GetFileSyncService().DetermineSyncDetailsFromCompanyFile(CompanyFile.BusinessObject);
        }

        public void RemoveSyncLinkEntry()
        {
            // The local path is looked up first, because removing the entry needs both the file Id
            // and that path.
            var syncLinkCreationService = GetSyncLinkCreationService();
            var localFilePathForOnlineFile = syncLinkCreationService.GetLocalFilePathForOnlineFile(CompanyFile.Id);
            syncLinkCreationService.RemoveSyncLinkEntry(CompanyFile.Id, localFilePathForOnlineFile);
        }

        public void UpdateLastSynced()
        {
            GetSyncLinkCreationService().UpdateLastSynced(CompanyFile.Id, DateUtility.NowForClient());
        }

        public void CheckOutCompanyFile()
        {
            var cloudFileService = CreateCollabService<ICloudFileClientService>();
            cloudFileService.CheckOutCompanyFile(CompanyFile.Id);
        }

        public void UpdateLinkFile()
        {
            // The revision is read from the cloud's current checkout details for this Id, so the
            // local link records whatever checkout the cloud reports at that moment.
            var id = CompanyFile.Id;
            var cloudFileService = CreateCollabService<ICloudFileClientService>();
            var checkOutDetails = cloudFileService.GetCheckOutDetails(id);
            GetSyncLinkCreationService().CheckOutOnlineFile(id, checkOutDetails.CheckOutRevision);
        }

        /// <summary>
        /// This is created from the application rather than from this context, and a new one is
        /// requested on each call.
        /// </summary>
        private ISyncLinkCreationService GetSyncLinkCreationService()
        {
            return Application.CreateService<ISyncLinkCreationService>();
        }
    }
}
