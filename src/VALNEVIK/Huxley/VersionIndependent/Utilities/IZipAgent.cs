using System.Collections.Generic;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities
{
    /// <summary>
    /// Writes zip archives of files and reads them back, optionally under a password.
    /// </summary>
    public interface IZipAgent
    {
        /// <summary>
        /// The files the next <see cref="Zip"/> puts into the archive.
        /// </summary>
        List<string> FileNames { get; }

        void Zip(string zipFilePath, string password);

        IEnumerable<string> GetFilesInArchive(string zipFilePath);

        /// <summary>
        /// Extracts the entry named fileName into the folder under the name newFileName.
        /// </summary>
        void UnzipMatchingFileWithRename(string zipFilePath, string folderPath, string fileName, string newFileName, string password);
    }
}
