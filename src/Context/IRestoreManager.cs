using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Restores a company file from a backup file.
    /// </summary>
    public interface IRestoreManager
    {
        event PercentCompleteEventHandler PercentComplete;

        /// <summary>
        /// Raised when a restore ends, with the id of the restored company file.
        /// </summary>
        event EventHandler<EventArgs<string>> RestoreCompleted;

        BackupInfo CheckBackupInfo(string backupFile);

        string GetTemporaryRestoreFolderPath(RestoreInfo restoreInfo);

        string GetDataFileGuid(string filePath);

        void Restore(RestoreInfo restoreInfo, string backupFilePath, string password);
    }
}
