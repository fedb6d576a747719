using System;
using System.IO;
using System.Reflection;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.FileSystem
{
    /// <summary>
    /// Where the program keeps its own files, under the user's local application data. Folders of
    /// the started program are kept per version (major.minor); the current user's are shared by
    /// all versions. The folders are not created here.
    /// </summary>
    public static class AppFolder
    {
        private const string ProductFolderName = "Huxley";

        public static string GetAppFolderPath(AppFolderType folderType, AppContextType contextType)
        {
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ProductFolderName);
            if (contextType == AppContextType.ApplicationStartup)
            {
                var version = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
                root = Path.Combine(root, string.Format("{0}.{1}", version.Major, version.Minor));
            }

            switch (folderType)
            {
                case AppFolderType.Data:
                    return Path.Combine(root, "Data");
                case AppFolderType.Log:
                    return Path.Combine(root, "Logs");
                case AppFolderType.Layout:
                    return Path.Combine(root, "Layouts");
                default:
                    return root;
            }
        }
    }
}
