// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using VALNEVIK.Huxley.Library.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The library server of this machine. Company files are opened by path in this process, so
    /// it reads file ids and keeps its backup and restore shares as local folders, where the
    /// LibraryServerShares setting points the client too; it backs up to and restores from them.
    /// </summary>
    public class LibraryService : ILibraryService
    {
        /// <summary>
        /// The server's shares are there once it runs.
        /// </summary>
        public LibraryService()
        {
            Directory.CreateDirectory(Share("Backups"));
            Directory.CreateDirectory(Share("Restores"));
        }

        public void BackupCompanyFile(string sourceFilePathsXml, string backupFileName, string password)
        {
            var sourceFilePaths = (List<string>)new XmlSerializer(typeof(List<string>)).Deserialize(new StringReader(sourceFilePathsXml));
            using (var output = new ZipOutputStream(File.Create(Path.Combine(Share("Backups"), backupFileName))) { Password = password })
            {
                foreach (var sourceFilePath in sourceFilePaths)
                {
                    output.PutNextEntry(new ZipEntry(Path.GetFileName(sourceFilePath)));
                    using (var input = File.OpenRead(sourceFilePath))
                    {
                        input.CopyTo(output);
                    }
                }
            }
        }

        public bool TryRemoveBackupFile(string backupFileName)
        {
            return TryDelete(Path.Combine(Share("Backups"), backupFileName));
        }

        public void RestoreCompanyFile(string restorationFileName, string folderPath, string backupFileName, string restoreFileName, string password)
        {
            using (var zipFile = new ZipFile(Path.Combine(Share("Restores"), restorationFileName)) { Password = password })
            {
                var entry = zipFile.GetEntry(backupFileName) ?? throw new FileNotFoundException(backupFileName + " is not in the backup", backupFileName);
                Stream input;
                try
                {
                    input = zipFile.GetInputStream(entry);
                }
                catch (ZipException ex) when (entry.IsCrypted)
                {
                    throw new UnauthorizedAccessException("The password does not open the archive.", ex);
                }
                Directory.CreateDirectory(folderPath);
                using (input)
                using (var output = File.Create(Path.Combine(folderPath, restoreFileName)))
                {
                    input.CopyTo(output);
                }
            }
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
            var folder = ConfigurationManager.AppSettings["LibraryServerShares"] ?? Path.Combine(Path.GetTempPath(), "HuxleyLibrary");
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder, name);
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
