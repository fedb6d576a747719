using System.Collections.Generic;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// The online company files known to this program, held for the life of the process and
    /// shared by every instance.
    /// </summary>
    public class LibraryOnlineFileInfoCache : ILibraryOnlineFileInfoCache
    {
        private static readonly List<CloudFileDisplayInfo> Files = new List<CloudFileDisplayInfo>();

        public void AppendFileToExistingCache(CloudFileDisplayInfo fileInfo)
        {
            if (fileInfo == null)
            {
                return;
            }

            lock (Files)
            {
                Files.RemoveAll(f => f.Id == fileInfo.Id);
                Files.Add(fileInfo);
            }
        }
    }
}
