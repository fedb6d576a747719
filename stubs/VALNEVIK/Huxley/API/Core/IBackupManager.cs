// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// Backs up a company file to a file.
    /// </summary>
    public interface IBackupManager
    {
        event PercentCompleteEventHandler PercentComplete;

        void RemoveExistingBackupFileIfExists(string backupFilePath);

        void Backup(string backupFilePath, string password, Guid requestId);

        void Archive(string path, string password);

        void CancelBackup(Guid requestId);
    }
}
