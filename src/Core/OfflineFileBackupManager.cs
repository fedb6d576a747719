/*
 * Backs up an offline copy of a company file. The local backup manager base does the backup
 * itself; this class only clears sync state from the file first. The factory for the provisioning
 * service can be injected, and by default it wraps the file in a MyoxSyncProvisionService.
 */
using System;
using Huxley.Sync.Provision;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.VersionIndependent.Utilities;
using VALNEVIK.Huxley.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Model.Core
{
    public class OfflineFileBackupManager : LocalFileBackupManager
    {
        private readonly Func<string, ISyncClientProvisionService>
            _syncProvisionServiceFactory;
        
        public OfflineFileBackupManager(IBackupContext context, IZipAgent zipAgent = null, IFileSystem fileSystem = null,
            Func<string, ISyncClientProvisionService> syncProvisionServiceFactory = null) : base(context, zipAgent,
            fileSystem)
        {
            // A null factory argument falls back to building a MyoxSyncProvisionService for the
            // given file path.
            _syncProvisionServiceFactory = syncProvisionServiceFactory ??
                                           (myoxFile => new MyoxSyncProvisionService(myoxFile));
        }

        protected override string BackupTypeDescription
        {
            get { return "Offline"; }
        }

        protected override void PrepareFileForBackup(string myoxFile)
        {
            // Sync information is removed only when the file reports being provisioned. Every file
            // is then marked as checked in/out read-write, whether or not it was provisioned.
            var syncProvisionService = _syncProvisionServiceFactory(myoxFile);
            if (syncProvisionService.IsProvisioned())
            {
                syncProvisionService.RemoveSyncInformation();
            }

            syncProvisionService.MarkAsCheckedInOutReadWrite();
                
        }
    }
}
