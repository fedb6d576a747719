/*
 * Restores a local backup into an online company file. It first checks the inputs and the cloud
 * login, then uploads the backup stream to a blob container obtained from the cloud file service.
 * It starts an asynchronous restore and polls until the service reports it finished or the timeout
 * passes. Progress accumulates in _progress and is raised through the base class's percent event,
 * and the restore-completed event fires in the finally block whether or not the restore succeeded.
 * While a restore runs, a context handler postpones and cancels decorator faults.
 */
using System;
using System.IO;
using System.Threading;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.AzureBlob;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using AR.Common.Configuration;

namespace VALNEVIK.Huxley.UI.Model.Core
{
    public class CloudRestoreManager : RestoreManagerBase
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private readonly IBlobClient _blobClient;
        private readonly ICloudFileClientService _cloudFileClientService;
        private readonly TimeSpan _cloudRestoreTimeout;
        private readonly TimeSpan _cloudRestorePollFrequency;
        /// <summary>
        /// Number of polls that fit in the timeout; it scales the progress shown while waiting.
        /// </summary>
        private readonly int _timeElapseMultiplier;
        private readonly IFileSystem _fileSystem;
        private int _progress;
        private Guid? _newCompanyFileId;

        public CloudRestoreManager(IRestoreContext context)
            : this(context,
                TimeSpan.FromSeconds(CloudClientConfigurationSection.Configuration.RestoreCompanyFileTimeoutSeconds),
                TimeSpan.FromSeconds(CloudClientConfigurationSection.Configuration.RestoreCompanyFilePollFrequencySeconds),
                new BlobClient(),
                new FileSystem())
        {
        }

        internal CloudRestoreManager(IRestoreContext context, TimeSpan timeOut, TimeSpan pollFrequency, IBlobClient blobClient, IFileSystem fileSystem)
            : base(context)
        {
            _cloudFileClientService = context.CloudFileClientService;
            _blobClient = blobClient;
            _cloudRestoreTimeout = timeOut;
            _cloudRestorePollFrequency = pollFrequency;
            // Both spans are truncated to whole seconds, e.g. a 600 s timeout and a 5 s poll give
            // 120. The poll frequency must be at least one second, or this integer division throws
            // DivideByZeroException.
            _timeElapseMultiplier = (int)_cloudRestoreTimeout.TotalSeconds / (int)_cloudRestorePollFrequency.TotalSeconds;
            _fileSystem = fileSystem;
        }

        public override void Restore(RestoreInfo restoreInfo, string backupFilePath, string password)
        {
            if (restoreInfo == null)
            {
                throw new ArgumentNullException("restoreInfo");
            }

            if (string.IsNullOrWhiteSpace(backupFilePath))
            {
                throw new ArgumentNullException("backupFilePath");
            }

            if (!_fileSystem.Exist(backupFilePath))
            {
                throw new ArgumentException(string.Format("{0} does not exist", backupFilePath), "backupFilePath");
            }

            if (!Context.LoggedIntoCloud)
            {
                throw new Exception(Languages.RestoreOnlineFile_MustBeLoggedIntoCloud);
            }

            // Reset on every call so that reusing the instance starts from zero progress and no
            // leftover company file id.
            _progress = 0;
            _newCompanyFileId = null;

            // Subscribed for the duration of the restore and removed in the finally block, so
            // faults during the service calls are postponed instead of handled the default way.
            Context.OnDecoratorFaulting += Context_OnDecoratorFaulting;

            try
            {
                // Progress trace: PerformRestore adds 10, 10 and 30 (reaching 50), and this line
                // adds 10 more, so waiting starts at 60.
                Guid rowKey = PerformRestore(backupFilePath, new Guid(restoreInfo.CompanyFileId),  password);
                ReportProgress(10);

                WaitForCloudDatabaseRestoringToComplete(rowKey);
            }
            catch (System.ServiceModel.FaultException<CompanyFileAlreadyCheckedOutFault> ce)
            {
                Logger.ErrorException("Restore Online File Failure", ce);
                throw new Exception(Languages.Restore_InActiveOnlineFile_Content);
            }
            catch (System.ServiceModel.FaultException<UpgradeOrRestoreInProgressFault> ue)
            {
                Logger.ErrorException("Restore Online File Failure", ue);
                throw new Exception(Languages.Restore_InActiveOnlineFile_Content);
            }
            catch (System.ServiceModel.FaultException<BackupInProgressFault> be)
            {
                Logger.ErrorException("Restore Online File Failure", be);
                throw new Exception(Languages.Restore_InActiveOnlineFile_Content);
            }
            catch (System.ServiceModel.FaultException<MaintenanceInProgressFault> me)
            {
                // Maintenance and data-centre-offline faults are rethrown with their original
                // type, so callers can tell them apart.
                Logger.ErrorException("Restore Online File Failure", me);
                throw;
            }
            catch (System.ServiceModel.FaultException<DataCenterOfflineFault> de)
            {
                Logger.ErrorException("Restore Online File Failure", de);
                throw;
            }
            catch (System.ServiceModel.FaultException fe)
            {
                Logger.ErrorException("Restore Online File Failure", fe);
                throw new Exception(Languages.RestoreOnlineFile_Failure);
            }
            catch (TimeoutException te)
            {
                // Raised by the polling loop when the deadline passes, and rethrown unchanged.
                Logger.ErrorException("Error caught during Restore Online File", te);
                throw;
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Error caught during Restore Online File", ex);
                throw new Exception(Languages.RestoreOnlineFile_Failure);
            }
            finally
            {
                // Uses the id reported by the last poll when there was one, otherwise the id the
                // restore was requested for.
                string companyFileId = _newCompanyFileId != null ? _newCompanyFileId.Value.ToString() : restoreInfo.CompanyFileId;
                FireRestoreCompleted(companyFileId);
                Context.OnDecoratorFaulting -= Context_OnDecoratorFaulting;
                // Forces the final event to report 100 regardless of where progress stopped,
                // including after a failure.
                _progress = 100;
                ReportProgress(0);
            }
        }

        public override string GetDataFileGuid(string filePath)
        {
            bool allowSqlExpress = Context.HuxleyConfigurationSettings.SqlExpressAllowed;
            return CompanyFileOperations.GetDataFileGuid(filePath, allowSqlExpress);
        }

        /// <summary>
        /// Marks the fault's continuation as postponed and cancels the default fault handling.
        /// </summary>
        private static void Context_OnDecoratorFaulting(object sender, DecoratorFaultingArgs e)
        {
            e.FaultArgs.ContinuationAction = DecoratorFaultContinuationAction.Postpone;
            e.Cancel = true;
        }

        private ICloudFileClientService CloudFileClientForOperation()
        {
            ICloudFileClientService serviceFromContext = Context.CloudFileClientService;

            // The service captured at construction takes precedence; the context's current service
            // is used only when that one is null.
            return _cloudFileClientService ?? serviceFromContext;
        }

        private void ReportProgress(int increment = 10)
        {
            // Clamped because the polling formula can exceed 100 when more polls run than
            // _timeElapseMultiplier allows for.
            _progress += increment;

            if (_progress > 100)
            {
                _progress = 100;
            }

            FirePercentComplete(_progress);
        }

        private Guid PerformRestore(string filePath, Guid companyFileId, string password)
        {          
            ReportProgress(10);

            // Get container for upload
            var client = CloudFileClientForOperation();
            // Supplies the container id, URI and shared access key that the upload and the restore
            // request both use.
            ContainerInfo containerInfo = client.GetCompanyFileRestoreContainerInfo(companyFileId);

            // Upload backup file
            ReportProgress(10);

            using (Stream backupFileStream = _fileSystem.OpenRead(filePath))
            {
                // The file stream is disposed as soon as the upload returns, even if it throws.
                _blobClient.UploadBlobStream(containerInfo.ContainerUri, containerInfo.SharedAccessKey, backupFileStream);
            }

            ReportProgress(30);

            // Start asynchronous restore
            return client.BeginRestoreCompanyFile(containerInfo.ContainerId, companyFileId, password);
        }

        private void WaitForCloudDatabaseRestoringToComplete(Guid rowKey)
        {         
            int timeRemaining = _timeElapseMultiplier;
            DateTime timeOut = DateUtility.NowForClient() + _cloudRestoreTimeout;
            // Captured once so that waiting spreads the remaining percentage evenly across the
            // expected number of polls.
            int progressBeforeWaiting = _progress;

            // The deadline is wall-clock based, so the duration of each service call counts
            // against the timeout as well as the sleep.
            while (timeOut > DateUtility.NowForClient())
            {
                var client = CloudFileClientForOperation();
                // The out argument overwrites _newCompanyFileId on every poll, so after a timeout
                // it holds whatever the last poll reported.
                if (client.IsRestoreFinished(rowKey,out _newCompanyFileId))
                {
                    return;
                }

                timeRemaining--;
                // Integer arithmetic, e.g. starting at 60 with a multiplier of 120: after the
                // first poll 60 + (1*40)/120 = 60, after the third 60 + 120/120 = 61, and after
                // all 120 polls the value is 100.
                _progress = progressBeforeWaiting + (((_timeElapseMultiplier - timeRemaining) * (100 - progressBeforeWaiting)) / _timeElapseMultiplier);
                ReportProgress(0);

                Thread.Sleep(_cloudRestorePollFrequency);
            }

            throw new TimeoutException(string.Format("Timeout when waiting for online company file to restore. We waited {0} before timing out", _cloudRestoreTimeout));
        }
    }
}
