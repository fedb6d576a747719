using System.IO;

namespace VALNEVIK.Huxley.Utilities.FileSystem
{
    /// <summary>
    /// The file operations the backup and restore managers use, so they can be given another
    /// file system.
    /// </summary>
    public interface IFileSystem
    {
        bool Exist(string path);

        /// <summary>
        /// True when the path names its drive or root rather than being relative.
        /// </summary>
        bool IsPathRooted(string path);

        void CopyFile(string sourcePath, string destinationPath, bool overwrite);

        /// <summary>
        /// Deletes the file when it is there; false when it could not be deleted.
        /// </summary>
        bool TryDeleteFile(string path);

        Stream CreateFile(string path);

        Stream OpenRead(string path);

        string GetTempPath();

        string Combine(string path1, string path2);

        string GetFileName(string path);

        string GetFileNameWithoutExtension(string path);

        string GetExtension(string path);
    }
}
