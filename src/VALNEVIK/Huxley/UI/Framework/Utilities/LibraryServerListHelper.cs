using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// The library servers known to this program: the one of this machine, which the restore
    /// screen also starts from.
    /// </summary>
    public static class LibraryServerListHelper
    {
        /// <summary>
        /// The servers known so far, each named after its address.
        /// </summary>
        public static IEnumerable<UILibraryServerAddress> GetServersFromCache()
        {
            var localServerName = ClientNetworkHelper.GetLocalServerName();
            return new[] { new UILibraryServerAddress(localServerName, ClientNetworkHelper.GetLocalServerLocatorPortNumber()) { Name = localServerName } };
        }
    }
}
