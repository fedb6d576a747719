// Business-layer stand-in.
namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Where a company file stands: being backed up, restored or upgraded.
    /// </summary>
    public enum CompanyFileStatus
    {
        Backup,
        MajorUpgrade,
        Restoring,
    }
}
