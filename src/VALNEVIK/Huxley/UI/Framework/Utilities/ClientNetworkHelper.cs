using System;
using System.IO;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Names of this machine's company-file server and of the shares a library server keeps for
    /// backups and restores.
    /// </summary>
    public static class ClientNetworkHelper
    {
        /// <summary>
        /// The setting that holds the port this machine's company-file server locator listens on,
        /// the one the application reports.
        /// </summary>
        public const string ServerLocatorPortSetting = "ServerLocatorPort";

        public const string BackupShareName = "Backups";

        public const string RestoreShareName = "Restores";

        /// <summary>
        /// The setting that points the library server's shares at a folder on this machine
        /// (relative to the program's folder); without it they are the server's network shares.
        /// </summary>
        public const string LibraryServerSharesSetting = "LibraryServerShares";

        public static string GetLocalServerName()
        {
            return Environment.MachineName;
        }

        public static int GetLocalServerLocatorPortNumber()
        {
            return ConfigurationHelper.GetAppSettingStatic<int>(ServerLocatorPortSetting);
        }

        /// <summary>
        /// The backup share on the server that holds the context's company file.
        /// </summary>
        public static string GetBackupSharePath(IUIContext context)
        {
            return GetSharePath(context.Connection.Server, BackupShareName);
        }

        /// <summary>
        /// The restore share on the given server.
        /// </summary>
        public static string GetRestoreSharePath(IUIContext context, string serverAddress, int serverLocatorPort)
        {
            return GetSharePath(string.IsNullOrEmpty(serverAddress) ? GetLocalServerName() : serverAddress, RestoreShareName);
        }

        private static string GetSharePath(string server, string shareName)
        {
            var folder = ConfigurationHelper.GetAppSettingStatic<string>(LibraryServerSharesSetting);
            return folder != null ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder, shareName) : @"\\" + server + @"\" + shareName;
        }
    }
}
