/*
 * Immutable record of an online restore: the old and new company file ids and the display name,
 * each set once by the constructor.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.OnlineBackupRestore
{
    public class OnlineRestoreDetails
    {
        public string OldCompanyFileId { get; }
        public string NewCompanyFileId { get; }
        public string CompanyDisplayName { get; }

        public OnlineRestoreDetails(string oldCompanyFileId, string newCompanyFileId, string companyDisplayName)
        {
            OldCompanyFileId = oldCompanyFileId;
            NewCompanyFileId = newCompanyFileId;
            CompanyDisplayName = companyDisplayName;
        }
    }
}
