/*
 * Writes a new archive from the paths queued in FileNames, lists entry names, and extracts one
 * named entry under a new name. The password set on the output stream or ZipFile applies to every
 * entry written or read through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities
{
    /// <summary>
    /// Zip archives through SharpZipLib: entries stored under their file names, encrypted with the
    /// traditional zip password encryption when a password is given.
    /// </summary>
    public class ZipAgent : IZipAgent
    {
        /// <summary>
        /// Zip does not clear this list, so paths stay queued for later calls until the caller
        /// removes them.
        /// </summary>
        public List<string> FileNames { get; } = new List<string>();

        public void Zip(string zipFilePath, string password)
        {
            // File.Create overwrites an existing archive. A null password writes unencrypted
            // entries.
            using (var output = new ZipOutputStream(File.Create(zipFilePath)) { Password = password })
            {
                foreach (var fileName in FileNames)
                {
                    // Entries keep only the file name, so two queued paths with the same name in
                    // different folders give two entries with the same name.
                    output.PutNextEntry(new ZipEntry(Path.GetFileName(fileName)) { DateTime = File.GetLastWriteTime(fileName), IsUnicodeText = true });
                    using (var input = File.OpenRead(fileName))
                    {
                        input.CopyTo(output);
                    }
                }
            }
        }

        public IEnumerable<string> GetFilesInArchive(string zipFilePath)
        {
            using (var zipFile = new ZipFile(zipFilePath))
            {
                // ToList reads every name before the ZipFile is disposed; a lazy sequence would be
                // enumerated after the archive had closed.
                return zipFile.Cast<ZipEntry>().Select(e => e.Name).ToList();
            }
        }

        public void UnzipMatchingFileWithRename(string zipFilePath, string folderPath, string fileName, string newFileName, string password)
        {
            using (var zipFile = new ZipFile(zipFilePath) { Password = password })
            {
                // Names match ignoring case; if several entries match, the first in archive order
                // is taken.
                var entry = zipFile.Cast<ZipEntry>().FirstOrDefault(e => string.Equals(e.Name, fileName, StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    throw new FileNotFoundException(string.Format("{0} is not in {1}", fileName, zipFilePath), fileName);
                }

                Stream input;
                try
                {
                    input = zipFile.GetInputStream(entry);
                }
                catch (ZipException ex) when (entry.IsCrypted)
                {
                    throw new UnauthorizedAccessException("The password does not open the archive.", ex);
                }

                // The entry stream is opened before the folder and output file are made, so a
                // wrong password leaves nothing on disk.
                Directory.CreateDirectory(folderPath);
                using (input)
                using (var output = File.Create(Path.Combine(folderPath, newFileName)))
                {
                    input.CopyTo(output);
                }
            }
        }
    }
}
