/*
 * Backs up the open company file into a password-protected zip at a local path. Backup copies the
 * connection's library file to the temp folder and lets a subclass adjust that copy through
 * PrepareFileForBackup. It then zips the copy to the requested path and deletes the temporary copy
 * in the finally block. Progress is raised at 15, 30, 60 and 100 percent, and subclasses can also
 * change the description used in log messages.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.VersionIndependent.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Core
{
    public class LocalFileBackupManager : IBackupManager
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IBackupContext _context;
        private readonly IFileSystem _fileSystem;
        private readonly IZipAgent _zipAgent;

        public LocalFileBackupManager(IBackupContext context, IZipAgent zipAgent = null, IFileSystem fileSystem = null)
        {
            _context = context;
            // Defaults are created when no file system or zip agent is injected, so callers only
            // need to supply these for substitution.
            _fileSystem = fileSystem ?? new FileSystem();
            _zipAgent = zipAgent ?? new ZipAgent();
        }

        public event PercentCompleteEventHandler PercentComplete;

        public void RemoveExistingBackupFileIfExists(string backupFilePath)
        {
            _fileSystem.TryDeleteFile(backupFilePath);
        }

        public void Backup(string backupFilePath, string password, Guid requestId)
        {
            // Raised before the path is checked, so even an empty path produces 15 followed by
            // 100.
            ReportProgress(15);

            string tempFilePath = null;

            try
            {
                if (string.IsNullOrWhiteSpace(backupFilePath))
                {
                    // Returning here still runs the finally block, which reports 100; tempFilePath
                    // is still null, so nothing is deleted.
                    return;
                }

                string sourceFilePath = _context.Connection.LibraryPath;

                Logger.Information("Start Backup {0} file {1} to {2}", BackupTypeDescription, sourceFilePath, backupFilePath);

                //Copy the database to a temporary location.
                tempFilePath = GetTempFilePath(sourceFilePath);
                // Works on a copy so that PrepareFileForBackup and the zip step never touch the
                // live library file; an existing temp file with the same name is overwritten.
                _fileSystem.CopyFile(sourceFilePath, tempFilePath, true);

                ReportProgress(30);

                PrepareFileForBackup(tempFilePath);

                ReportProgress(60);

                var sourceFilePaths = new List<string> { tempFilePath };
                BackupCompanyAndAssociatedFiles(sourceFilePaths, backupFilePath, password);
            }
            catch (Exception ex)
            {
                Logger.ErrorException(string.Format("Backup {0} file failed", BackupTypeDescription), ex);
                // Rethrown after logging with the original stack trace preserved; the finally
                // block still removes the temp copy.
                throw;
            }
            finally
            {
                if (tempFilePath != null)
                {
                    _fileSystem.TryDeleteFile(tempFilePath);
                }

                ReportProgress(100);
            }

            Logger.Information("Backup {0} file completed", BackupTypeDescription);
        }

        public void Archive(string path, string password)
        {
            throw new NotImplementedException();
        }

        private void ReportProgress(int percentage)
        {
            PercentComplete?.Invoke(this, new PercentCompleteEventArgs(percentage));
        }


        protected virtual string BackupTypeDescription
        {
            get { return "Local"; }
        }

        /// <summary>
        /// Does nothing for local backups; subclasses may alter the temporary copy here before it
        /// is zipped.
        /// </summary>
        protected virtual void PrepareFileForBackup(string myoxFile)
        {            
        }

        private string GetTempFilePath(string filePath)
        {
            string fileName = _fileSystem.GetFileName(filePath);
            if (fileName == null)
            {
                throw new InvalidOperationException($"Invalid file filePath {filePath}.");
            }
            // Keeps the source's file name, so backups of files with the same name use the same
            // temp path.
            return _fileSystem.Combine(_fileSystem.GetTempPath(), fileName);
        }

        protected void BackupCompanyAndAssociatedFiles(IList<string> sourceFilePaths, string fileName, string password = null)
        {
            // Adds the paths to the zip agent's FileNames, which Zip then writes into the archive
            // at fileName using the password.
            _zipAgent.FileNames.AddRange(sourceFilePaths);
            _zipAgent.Zip(fileName, password);
        }

        public void CancelBackup(Guid requestId)
        {
            throw new NotImplementedException();
        }
    }
}
