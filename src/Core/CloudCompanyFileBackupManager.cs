/*
 * Backs up a cloud-hosted company file by asking the collaboration service to prepare the backup,
 * polling that service until the request reports a usable status, and then streaming the first
 * blob of the returned container into a local file. Backup and CancelBackup both attach a handler
 * to the context's decorator-faulting event for the length of their service calls, so faults
 * raised through that event are set to Ignore and cancelled; the handler is removed again in
 * finally. Progress goes out through PercentComplete at fixed steps of 25, 40, 60 and 75. The
 * final 100 is raised from the finally block, so it also fires when the backup throws.
 */
using System;
using System.IO;
using System.Threading;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.Utilities.AzureBlob;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.VersionIndependent.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Core
{
    public class CloudCompanyFileBackupManager : IBackupManager
    {
        /// <summary>
        /// Created from the context in the constructor; every prepare, poll, finish and cancel call
        /// goes through this service, while the download itself uses the blob client.
        /// </summary>
        private readonly ICloudFileClientService _cloudFileClientService;
        private readonly IFileSystem _fileSystem;
        private readonly IBlobClient _blobClient;
        /// <summary>
        /// Sent with BeginPrepareCompanyFileBackup and CancelBackup; polling and ending the request
        /// are keyed only by the request id.
        /// </summary>
        private readonly Guid _companyFileId;

        /// <summary>
        /// Upper bound for WaitForBlobToBeAvailable: at one check every 5 seconds, 12 hours allows
        /// about 12 * 3600 / 5 = 8640 status checks before the TimeoutException.
        /// </summary>
        private readonly TimeSpan _BlobPreparationTimeout = TimeSpan.FromHours(12);
        private readonly TimeSpan _BlobPreparationPollFrequency = TimeSpan.FromSeconds(5);
        private readonly BackupContext _context;

        /// <summary>
        /// The file system and blob client are built here rather than passed in, so only the
        /// collaboration service depends on the context.
        /// </summary>
        public CloudCompanyFileBackupManager(BackupContext context, Guid companyFileId)
        {
            _context = context;
            _cloudFileClientService = context.CreateCollabService<ICloudFileClientService>();
            _fileSystem = new FileSystem();
            _blobClient = new BlobClient();
            _companyFileId = companyFileId;
        }

        public void RemoveExistingBackupFileIfExists(string backupFileName)
        {
            // No-op. PrepareCompanyFileBackup will always overwrite the file that we want
        }

        /// <summary>
        /// EndPrepareCompanyFileBackup runs on the cancelled path too, but a timeout while waiting
        /// or a failed download leaves the try block before reaching it.
        /// </summary>
        public void Backup(string backupFilePath, string password, Guid requestId)
        {
            ReportProgress(25);
            // Subscribed just before try and removed in finally, so the handler is attached only
            // while this call is running, even when a service call throws.
            _context.OnDecoratorFaulting += Context_OnDecoratorFaulting;
            try
            {
                // Path.GetFileName returns null only for a null path, so a null backupFilePath
                // returns without contacting the service, while finally still reports 100.
                if (Path.GetFileName(backupFilePath) == null)
                    return;

                ReportProgress(40);

                _cloudFileClientService.BeginPrepareCompanyFileBackup(_companyFileId, password, requestId);
                var downloadInfo = this.WaitForBlobToBeAvailable(requestId);
                // A Cancelled status skips the download but still falls through to
                // EndPrepareCompanyFileBackup.
                if (downloadInfo.Status != CompanyFileBackupStatus.Cancelled)
                {
                    ReportProgress(60);
                    this.DownloadBlob(backupFilePath, downloadInfo);
                }
                _cloudFileClientService.EndPrepareCompanyFileBackup(requestId);
                ReportProgress(75);
            }
            finally
            {
                _context.OnDecoratorFaulting -= Context_OnDecoratorFaulting;
                this.ReportProgress(100);
            }
        }

        public event PercentCompleteEventHandler PercentComplete;

        /// <summary>
        /// Marks the fault to be ignored and cancels the event, so faults raised while Backup or
        /// CancelBackup hold this handler do not continue through that event.
        /// </summary>
        private static void Context_OnDecoratorFaulting(object sender, UI.API.Base.DecoratorFaultingArgs e)
        {
            e.FaultArgs.ContinuationAction = UI.API.Base.DecoratorFaultContinuationAction.Ignore;
            e.Cancel = true;
        }

        /// <summary>
        /// With no subscribers the call does nothing.
        /// </summary>
        private void ReportProgress(int percentage)
        {
            if (PercentComplete != null)
            {
                PercentComplete(this, new PercentCompleteEventArgs(percentage));
            }
        }

        /// <summary>
        /// Polls CheckCompanyFileBackupReady and returns the first result whose status is
        /// BackupInProgress or Cancelled; any other status sleeps 5 seconds and checks again. The
        /// deadline is fixed once at entry, so a call that starts at time T stops polling once the
        /// clock passes T plus 12 hours.
        /// </summary>
        private CompanyFileBackupInfo WaitForBlobToBeAvailable(Guid requestId)
        {
            var timeout = DateUtility.NowForClient() + _BlobPreparationTimeout;
            // The clock is read again on each pass, so time spent in the service call counts
            // toward the limit.
            while (timeout > DateUtility.NowForClient())
            {
                CompanyFileBackupInfo downloadInfo = _cloudFileClientService.CheckCompanyFileBackupReady(requestId);

                if (downloadInfo.Status == CompanyFileBackupStatus.BackupInProgress
                    || downloadInfo.Status == CompanyFileBackupStatus.Cancelled)
                {
                    return downloadInfo;
                }

                // Wait before checking again
                Thread.Sleep(_BlobPreparationPollFrequency);
            }

            throw new TimeoutException(string.Format("Timeout when waiting for company file backup preparation. We waited {0} before timing out", _BlobPreparationTimeout));
        }

        /// <summary>
        /// Opens backupFile through the file-system wrapper and has the blob client write the first
        /// blob of the container from downloadInfo into it, authorised with the shared access key;
        /// the using block disposes the stream even if the download throws.
        /// </summary>
        private void DownloadBlob(string backupFile, CompanyFileBackupInfo downloadInfo)
        {
            using (var outFile = _fileSystem.CreateFile(backupFile))
            {
                _blobClient.DownloadFirstBlobFromContainerToStream(downloadInfo.BlobContainerUri, downloadInfo.BlobSharedAccessKey, outFile);
            }
        }

        public void Archive(string path, string password)
        {
        }

        /// <summary>
        /// Cancels requestId for this company file under the same fault-ignoring handler as Backup,
        /// and reports 100 from finally whether or not the cancel call succeeds.
        /// </summary>
        public void CancelBackup(Guid requestId)
        {
            _context.OnDecoratorFaulting += Context_OnDecoratorFaulting;

            try
            {
                _cloudFileClientService.CancelBackup(_companyFileId, requestId);
            }
            finally
            {
                _context.OnDecoratorFaulting -= Context_OnDecoratorFaulting;
                ReportProgress(100);
            }
        }
    }
}
