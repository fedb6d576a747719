/*
 * Exposes the import file path and account lookup used to import a bank feed education
 * transaction.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public interface IUIImportBankFeedEducationTransaction
    {
        string ImportFilePath { get; }
        UIAccountLookup AccountLookup { get; }
    }
}
