/*
 * Describes what the library browser returned: an optional server name, address and port, plus the
 * chosen path and display text. A result built with only a name has no address and counts as local
 * access. The four-argument constructor requires both a name and an address.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    public class UILibraryBrowserResult
    {
        public string ServerName { get; private set; }
        public string ServerAddress { get; private set; }
        public int ServerPort { get; private set; }

        public string FullPath { get; set; }
        public string RelativePath { get; set; }
        public string FileName { get; set; }

        public string DisplayName { get; set; }

        public bool IsLocalAccessMode
        {
            // An address that is only whitespace also counts as local.
            get { return string.IsNullOrWhiteSpace(ServerAddress); }
        }

        public UILibraryBrowserResult(string serverName = null)
        {
            ServerName = serverName;
        }

        public UILibraryBrowserResult(string serverName, string serverAddress, int serverPort, string relativePath)
        {
            // An empty string is rejected the same as null, with ArgumentNullException in both
            // cases.
            if (string.IsNullOrEmpty(serverName))
            {
                throw new ArgumentNullException("serverName");
            }

            if (string.IsNullOrEmpty(serverAddress))
            {
                throw new ArgumentNullException("serverAddress");
            }

            ServerName = serverName;
            ServerAddress = serverAddress;
            ServerPort = serverPort;
            RelativePath = relativePath;
        }
    }
}
