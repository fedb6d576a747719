using System;
using System.IO;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Knows the local library: the folder of this machine's company files that the local
    /// company-file server shares.
    /// </summary>
    public class MyLocalLibraryPathHelper
    {
        private readonly string _libraryFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Huxley", "Library");

        /// <summary>
        /// True when <paramref name="filePath"/> lies in the library folder or one below it.
        /// </summary>
        public bool IsFileInLibrary(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            var folder = Path.GetFullPath(_libraryFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
