// Business-layer stand-in.
using System;
using System.IO;
using VALNEVIK.Huxley.Library.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The library server of this machine. Company files are opened by path in this process, so
    /// it reads file ids and keeps its backup and restore shares as local folders; backups and
    /// restores through the server are not offered.
    /// </summary>
    public class LibraryService : ILibraryService
    {
        public void BackupCompanyFile(string sourceFilePathsXml, string backupFileName, string password)
        {
            throw new NotSupportedException("Company files on this machine are backed up directly.");
        }

        public bool TryRemoveBackupFile(string backupFileName)
        {
            return TryDelete(Path.Combine(Share("Backups"), backupFileName));
        }

        public void RestoreCompanyFile(string restorationFileName, string folderPath, string backupFileName, string restoreFileName, string password)
        {
            throw new NotSupportedException("Company files on this machine are restored directly.");
        }

        public bool TryRemoveRestoreFile(string restorationFileName)
        {
            return TryDelete(Path.Combine(Share("Restores"), restorationFileName));
        }

        public string GetDataFileGuid(string filePath)
        {
            return CompanyFileStore.ReadId(filePath).ToString();
        }

        private static string Share(string name)
        {
            return Path.Combine(Path.GetTempPath(), "HuxleyLibrary", name);
        }

        private static bool TryDelete(string path)
        {
            try
            {
                File.Delete(path);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
