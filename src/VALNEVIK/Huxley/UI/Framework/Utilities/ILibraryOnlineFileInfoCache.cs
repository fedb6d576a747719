using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// The online company files the library browser lists without asking the cloud again.
    /// </summary>
    public interface ILibraryOnlineFileInfoCache
    {
        /// <summary>
        /// Adds the file to the files already held; an entry for the same file is replaced.
        /// </summary>
        void AppendFileToExistingCache(CloudFileDisplayInfo fileInfo);
    }
}
