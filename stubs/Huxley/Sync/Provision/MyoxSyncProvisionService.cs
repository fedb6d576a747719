// Business-layer stand-in.
using VALNEVIK.Huxley.StandIn;

namespace Huxley.Sync.Provision
{
    /// <summary>
    /// The sync state kept in a company file on disk, as company properties: whether the file is
    /// provisioned for sync, its sync scope and its checked-in or checked-out mark.
    /// </summary>
    public class MyoxSyncProvisionService : ISyncClientProvisionService
    {
        public const string ProvisionedProperty = "SyncProvisioned";
        public const string ScopeProperty = "SyncScope";
        public const string CheckedInOutProperty = "CheckedInOutStatus";

        private readonly string _myoxFile;

        public MyoxSyncProvisionService(string myoxFile)
        {
            _myoxFile = myoxFile;
        }

        public bool IsProvisioned()
        {
            return CompanyFileStore.Read(_myoxFile).GetProperty(ProvisionedProperty) is bool provisioned && provisioned;
        }

        public void RemoveSyncInformation()
        {
            var data = CompanyFileStore.Read(_myoxFile);
            data.SetProperty(ProvisionedProperty, false);
            data.SetProperty(ScopeProperty, null);
            CompanyFileStore.Write(data);
        }

        public void MarkAsCheckedInOutReadWrite()
        {
            var data = CompanyFileStore.Read(_myoxFile);
            data.SetProperty(CheckedInOutProperty, "ReadWrite");
            CompanyFileStore.Write(data);
        }
    }
}
