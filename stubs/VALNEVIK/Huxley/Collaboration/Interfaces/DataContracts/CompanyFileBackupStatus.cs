// Business-layer stand-in.
namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// Where the online service is with preparing a backup.
    /// </summary>
    public enum CompanyFileBackupStatus
    {
        Preparing,
        BackupInProgress,
        Cancelled,
    }
}
