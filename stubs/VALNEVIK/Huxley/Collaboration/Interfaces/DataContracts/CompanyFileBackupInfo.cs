// Business-layer stand-in.
namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// A backup the online service prepared: where to download it from.
    /// </summary>
    public class CompanyFileBackupInfo
    {
        public CompanyFileBackupStatus Status { get; set; }

        public string BlobContainerUri { get; set; }

        public string BlobSharedAccessKey { get; set; }
    }
}
