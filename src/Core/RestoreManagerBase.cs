/*
 * Shared base for restore managers. It holds the restore context, zip agent and file system,
 * creating the latter two when none are injected, and exposes them to subclasses. It also provides
 * helpers that raise the percent-complete and restore-completed events. Subclasses implement
 * Restore and may override the virtual helpers for inspecting a backup, choosing a temporary
 * folder and reading a data file's GUID.
 */
using System;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.Utilities.General;
using VALNEVIK.Huxley.VersionIndependent.Utilities;
using EventArgs = VALNEVIK.Huxley.Utilities.General.EventArgs;

namespace VALNEVIK.Huxley.UI.Model.Core
{
    public abstract class RestoreManagerBase : IRestoreManager
    {
        public event PercentCompleteEventHandler PercentComplete;
        public event EventHandler<EventArgs<string>> RestoreCompleted;

        protected readonly IZipAgent _zipAgent;
        private readonly IFileSystem _fileSystem;
        private readonly IRestoreContext _context;

        protected RestoreManagerBase(IRestoreContext context, IZipAgent zipAgent = null, IFileSystem fileSystem = null)
        {
            _context = context;
            _zipAgent = zipAgent ?? new ZipAgent();
            _fileSystem = fileSystem ?? new FileSystem();
        }

        public virtual BackupInfo CheckBackupInfo(string backupFile)
        {
            // Takes the first archive entry ending in .myox, ignoring case. FileName is null when
            // there is no such entry.
            var datFilePath = _zipAgent.GetFilesInArchive(backupFile).FirstOrDefault(f => f.EndsWith(".myox", StringComparison.CurrentCultureIgnoreCase));
            return new BackupInfo
                       {
                           FileName = datFilePath
                       };
        }

        public virtual string GetTemporaryRestoreFolderPath(RestoreInfo restoreInfo)
        {
            // The default is the machine's temp folder; LocalOrNetworkRestoreManager replaces this
            // with a server share or the target folder.
            return _fileSystem.GetTempPath();
        }

        public virtual string GetDataFileGuid(string filePath)
        {
            // Asks the library service for the GUID; CloudRestoreManager overrides this with a
            // direct file read.
            return Context.LibraryService.GetDataFileGuid(filePath);
        }

        public abstract void Restore(RestoreInfo restoreInfo, string backupFilePath, string password);

        protected void FireRestoreCompleted(string companyFileId)
        {
            // With no subscribers nothing is raised, so calling this is always harmless.
            if (RestoreCompleted != null)
            {
                RestoreCompleted(this, new EventArgs<string>(companyFileId));
            }
        }

        protected void FirePercentComplete(int step)
        {
            if (PercentComplete != null)
            {
                PercentComplete(this, new PercentCompleteEventArgs(step));
            }
        }

        protected IRestoreContext Context
        {
            get { return _context; }
        }

        protected IFileSystem FileSystem
        {
            get { return _fileSystem; }
        }
    }
}
