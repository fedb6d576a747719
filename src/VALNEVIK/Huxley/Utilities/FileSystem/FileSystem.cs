/*
 * Carries out IFileSystem on this machine's disk with the static File and Path classes. Most
 * members pass their arguments straight through. TryDeleteFile and IsPathRooted each add handling
 * of their own.
 */
using System;
using System.IO;

namespace VALNEVIK.Huxley.Utilities.FileSystem
{
    /// <summary>
    /// The machine's own file system.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        public bool Exist(string path)
        {
            return File.Exists(path);
        }

        public void CopyFile(string sourcePath, string destinationPath, bool overwrite)
        {
            // When overwrite is false, a destination that already exists makes this throw an
            // IOException.
            File.Copy(sourcePath, destinationPath, overwrite);
        }

        public bool TryDeleteFile(string path)
        {
            try
            {
                // A file that is not there counts as deleted and gives true.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                // A locked, forbidden or malformed path gives false; any other exception still
                // reaches the caller.
                return false;
            }
        }

        public Stream CreateFile(string path)
        {
            // An existing file is emptied; the caller must dispose the returned stream.
            return File.Create(path);
        }

        public Stream OpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public string GetTempPath()
        {
            return Path.GetTempPath();
        }

        public string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        public string GetFileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        public string GetExtension(string path)
        {
            return Path.GetExtension(path);
        }

        public bool IsPathRooted(string path)
        {
            // A null or empty path gives false without calling Path.
            return !string.IsNullOrEmpty(path) && Path.IsPathRooted(path);
        }
    }
}
