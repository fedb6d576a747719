// Business-layer stand-in.
namespace VALNEVIK.Huxley.Library.API
{
    public interface ILibraryService
    {
        /// <summary>
        /// Zips the listed company files (an XML list of paths) onto the backup share.
        /// </summary>
        void BackupCompanyFile(string sourceFilePathsXml, string backupFileName, string password);

        bool TryRemoveBackupFile(string backupFileName);

        void RestoreCompanyFile(string restorationFileName, string folderPath, string backupFileName, string restoreFileName, string password);

        bool TryRemoveRestoreFile(string restorationFileName);

        string GetDataFileGuid(string filePath);
    }
}
