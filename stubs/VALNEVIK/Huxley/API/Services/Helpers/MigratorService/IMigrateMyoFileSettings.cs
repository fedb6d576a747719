// Business-layer stand-in.
using System.Security;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;

namespace VALNEVIK.Huxley.API.Services.Helpers.MigratorService
{
    /// <summary>
    /// What migrating a file of the older program needs: the source, the new file's name and
    /// place, and what the migration did.
    /// </summary>
    public interface IMigrateMyoFileSettings
    {
        bool MigrationPerformed { get; set; }

        bool FileUploaded { get; set; }

        string MigratedDatabaseInfo { get; set; }

        string SourceMyoFilePath { get; set; }

        string UserName { get; }

        SecureString UserPassword { get; set; }

        string UpgradedFileName { get; set; }

        string UpgradedFileNameWithExtension { get; }

        string TempWorkingPathName { get; set; }

        string ServerAddress { get; set; }

        string ServerName { get; set; }

        int PortNo { get; set; }

        string UpgradedFilePath { get; set; }

        string FileWithFolderpath { get; }

        bool UpgradeCustomFormsLettersReport { get; set; }

        bool ExportCreditCardDetail { get; set; }

        bool ServerInstanceIsValid { get; set; }

        CompanyFileLocation FileLocation { get; set; }
    }
}
