// Business-layer stand-in.
namespace Huxley.Sync.Provision
{
    /// <summary>
    /// The sync state kept inside a company file.
    /// </summary>
    public interface ISyncClientProvisionService
    {
        bool IsProvisioned();

        void RemoveSyncInformation();

        void MarkAsCheckedInOutReadWrite();
    }
}
