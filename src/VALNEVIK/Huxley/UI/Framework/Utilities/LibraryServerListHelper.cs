using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// The library servers the user has added, held for the life of the process.
    /// </summary>
    public static class LibraryServerListHelper
    {
        private static readonly List<UILibraryServerAddress> Servers = new List<UILibraryServerAddress>();
        
        /// <summary>
        /// The servers known so far.
        /// </summary>
        public static IEnumerable<UILibraryServerAddress> GetServersFromCache()
        {
            lock (Servers)
            {
                return Servers.ToArray();
            }
        }
    }
}
