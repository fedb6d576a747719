/*
 * Two managers for company files held by a library server. ClientServerBackupManager asks the
 * server to back up the file and copies the resulting archive from the server's backup share to
 * the requested path. LocalOrNetworkRestoreManager restores a backup by unzipping it directly in
 * local access mode. Otherwise it copies the backup to the server's restore share under a unique
 * name and asks the library service to restore it. Both attach a handler that postpones and
 * cancels decorator faults for the operation and detach it in a finally block.
 */
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.VersionIndependent.Utilities;
using System;
using System.IO;
using System.Net.Sockets;

namespace VALNEVIK.Huxley.UI.Model.Core
{
    public class ClientServerBackupManager : IBackupManager
    {
        public event PercentCompleteEventHandler PercentComplete;

        private readonly BackupContext _context;

        public ClientServerBackupManager(BackupContext context)
        {
            _context = context;
        }


        #region IBackupManager Implementation

        /// <summary>
        /// Nothing to remove here, because the copy step overwrites any file already at the
        /// destination.
        /// </summary>
        public void RemoveExistingBackupFileIfExists(string backupFileName)
        {
        }

        public void Backup(string backupFilePath, string password, Guid requestId)
        {
            ReportProgress(25);

            _context.OnDecoratorFaulting += Context_OnDecoratorFaulting;

            try
            {
                string backupFileName = Path.GetFileName(backupFilePath);
                // Path.GetFileName yields null only for a null path. The early return still runs
                // the finally block, which reports 100.
                if (backupFileName == null)
                {
                    return;
                }

                // The service takes the source list as an XML string, so the list holding the
                // library path is serialized first.
                var sourceFilePaths = new System.Collections.Generic.List<string> { _context.Connection.LibraryPath };

                //Ask the Library Server to perform the Backup.
                _context.LibraryService.BackupCompanyFile(Utilities.Serialization.XmlHelper.SerializeTypeToXmlString(sourceFilePaths), backupFileName, password);

                ReportProgress(75);

                //Get the path to the backup file as it is located on the Backup share on the Library Server.
                string backupSharePath = Path.Combine(ClientNetworkHelper.GetBackupSharePath(_context), backupFileName);

                //Copy the file to the requested location.
                try
                {
                    File.Copy(backupSharePath, backupFilePath, true);
                }
                catch (IOException ex)
                {
                    // IOException is wrapped with the share path as its message so the failing
                    // location is visible to the caller.
                    throw new ApplicationException(backupSharePath, ex);
                }

                //Try to Remove the Backup File from the Backup Share.
                _context.LibraryService.TryRemoveBackupFile(backupFileName);
            }
            finally
            {
                // Detached before the final progress report so the handler never outlives the
                // backup call.
                _context.OnDecoratorFaulting -= Context_OnDecoratorFaulting;
                ReportProgress(100);
            }
        }

        #endregion

        private static void Context_OnDecoratorFaulting(object sender, DecoratorFaultingArgs e)
        {
            e.FaultArgs.ContinuationAction = DecoratorFaultContinuationAction.Postpone;
            e.Cancel = true;
        }

        #region Archive

        public void Archive(string path, string password)
        {
            throw new NotImplementedException();
        }

        #endregion


        private void ReportProgress(int percentage)
        {
            if (PercentComplete != null)
            {
                PercentComplete(this, new PercentCompleteEventArgs(percentage));
            }
        }

        public void CancelBackup(Guid requestId)
        {
            throw new NotImplementedException();
        }
    }

    public class LocalOrNetworkRestoreManager : RestoreManagerBase
    {
        public LocalOrNetworkRestoreManager(IRestoreContext context, IZipAgent zipAgent = null, IFileSystem fileSystem = null) 
            : base(context, zipAgent, fileSystem)
        {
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

            if (!FileSystem.Exist(backupFilePath))
            {
                throw new ArgumentException(string.Format("{0} does not exist", backupFilePath), "backupFilePath");
            }

            // Reported only after argument validation passes, so invalid input raises no progress
            // events.
            FirePercentComplete(25);

            Context.OnDecoratorFaulting += Context_OnDecoratorFaulting;

            string restorationServerPath = null;

            try
            {
                // In local access mode, any existing target file is deleted first and then the
                // archive entry named BackupFileName is extracted into FolderPath as
                // RestoreFileName. The return skips all share handling, but the finally block
                // still runs.
                if (restoreInfo.IsLocalAccessMode)
                {
                    FileSystem.TryDeleteFile(Path.Combine(restoreInfo.FolderPath, restoreInfo.RestoreFileName));
                    _zipAgent.UnzipMatchingFileWithRename(backupFilePath, restoreInfo.FolderPath, restoreInfo.BackupFileName, restoreInfo.RestoreFileName, password);
                    return;
                }

                //Determine where the Backup File will be located temporarily.
                string restoreSharePath = GetTemporaryRestoreFolderPath(restoreInfo);

                //Determine where the Restore File will be located temporarily.
                restorationServerPath = GetTemporaryRestoreFileName(backupFilePath, restoreSharePath);
                // restorationServerPath is only a file name; this builds the full path on the
                // share for the copy.
                string restorationSharePath = FileSystem.Combine(restoreSharePath, restorationServerPath);

                //Upload the Backup File to the proper share on the Library Server.
                try
                {
                    // Overwrite is allowed, but GetTemporaryRestoreFileName has already picked a
                    // name not present on the share.
                    FileSystem.CopyFile(backupFilePath, restorationSharePath, true);
                }
                catch (IOException ex)
                {
                    throw new ApplicationException(restorationSharePath, ex);
                }

                //Ask the Library Service to perform the Restore.
                Context.LibraryService.RestoreCompanyFile(restorationServerPath, restoreInfo.FolderPath, restoreInfo.BackupFileName, restoreInfo.RestoreFileName, password);
            }
            finally
            {
                try
                {
                    // Cleanup runs only once a temporary name was chosen, i.e. when the network
                    // path got that far.
                    if (!string.IsNullOrWhiteSpace(restorationServerPath))
                    {
                        if (restoreInfo.IsLocalAccessMode)
                        {
                            File.Delete(restorationServerPath);
                        }
                        else
                        {
                            Context.LibraryService.TryRemoveRestoreFile(restorationServerPath);
                        }
                    }
                }
                finally
                {
                    // The nested finally detaches the fault handler even when the cleanup itself
                    // throws.
                    Context.OnDecoratorFaulting -= Context_OnDecoratorFaulting;
                }

                // Reported after cleanup and unsubscription, on success and failure alike.
                FirePercentComplete(100);
            }
        }

        public override string GetTemporaryRestoreFolderPath(RestoreInfo restoreInfo)
        {
            if (!restoreInfo.IsLocalAccessMode)
            {
                // For network mode the temporary location is the server's restore share, located
                // through the server address and locator port.
                return ClientNetworkHelper.GetRestoreSharePath(Context, restoreInfo.ServerAddress, restoreInfo.ServerLocatorPort);
            }

            return restoreInfo.FolderPath;
        }

        public string GetTemporaryRestoreFileName(string backupFilePath, string restoreSharePath)
        {
            var restorationServerPath = FileSystem.GetFileNameWithoutExtension(backupFilePath);
            var restorationServerPathExtension = FileSystem.GetExtension(backupFilePath);
            var restorationServerFullFilePath = restorationServerPath + restorationServerPathExtension;

            //Check to see if the file already exists on the share.
            //If it does add a number to the end of the file name.
            int i = 0;
            // Appends a counter before the extension until the name is free, e.g. Data.zip, then
            // Data1.zip, then Data2.zip. Only the name is returned, not the full share path.
            while (FileSystem.Exist(FileSystem.Combine(restoreSharePath, restorationServerFullFilePath)))
            {
                i++;
                restorationServerFullFilePath = restorationServerPath + i + restorationServerPathExtension;
            }

            return restorationServerFullFilePath;
        }

        private static void Context_OnDecoratorFaulting(object sender, DecoratorFaultingArgs e)
        {
            e.FaultArgs.ContinuationAction = DecoratorFaultContinuationAction.Postpone;
            e.Cancel = true;
        }
    }
}
