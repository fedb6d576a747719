// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// Where and under which name a backup is restored.
    /// </summary>
    public class RestoreInfo
    {
        public bool IsLocalAccessMode { get; set; }

        public string FolderPath { get; set; }

        public string BackupFileName { get; set; }

        public string RestoreFileName { get; set; }

        public string ServerAddress { get; set; }

        public int ServerLocatorPort { get; set; }

        /// <summary>
        /// The online file restored over, for an online restore.
        /// </summary>
        public string CompanyFileId { get; set; }
    }
}
