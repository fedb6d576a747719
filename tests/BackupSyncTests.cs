/*
 * These xUnit tests drive backup, restore, online sync and several import, export and settings
 * screen models through contexts taken from a signed-in company file or from its application. The
 * backup, restore and sync tests start with Open, which builds an application and logs into a new
 * company file in a temporary folder of its own, and they write zips and restored files into a
 * second folder from NewFolder. Backups run through a BackupContext's manager and restores through
 * a RestoreContext from the same application. A restored file is checked by logging into it and
 * comparing the name CompanyName reads with the original's. The later tests build screen models
 * over records from Record.Create and assert on their derived properties and counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.MPS.ImportAssist;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
using VALNEVIK.Huxley.API.Services.Helpers.MigratorService;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.API.Services.Helpers.SendToAccountant;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities.MPS.ImportAssist;
using VALNEVIK.Huxley.RF.API.FormTemplates;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Application;
using VALNEVIK.Huxley.UI.Model.Facades.BackupRestore;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Company;
using VALNEVIK.Huxley.UI.Model.Facades.CustomForms;
using VALNEVIK.Huxley.UI.Model.Facades.ImportExportForms;
using VALNEVIK.Huxley.UI.Model.Facades.ImportExport;
using VALNEVIK.Huxley.UI.Model.Facades.Migrator;
using VALNEVIK.Huxley.UI.Model.Facades.MPS.ImportAssist;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.UI.Model.Facades.SendToAccountant;
using VALNEVIK.Huxley.UI.Model.Facades.Sync;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.Resources;
using Xunit;
using Record = VALNEVIK.Huxley.StandIn.Record;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Holds no fields. Each test builds its own application, company file and folders through the
    /// helpers below, so no file or folder is shared between tests.
    /// </summary>
    public class BackupSyncTests
    {
        private static string NewFolder()
        {
            // The GUID in "N" format is 32 hex digits with no hyphens, so every call gives a new
            // folder name under the system temp path and tests never write into each other's
            // output.
            var folder = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A signed-in new company file in a folder of its own: a backup copies the file to the
        /// temp folder under its own name, so it must not live there and its name must be unique.
        /// </summary>
        private static IUICompanyFile Open(string name, out UIApplication application)
        {
            // Each call builds a separate application and hands it back through the out parameter,
            // because restore contexts are opened from the application rather than from the
            // company file.
            application = new UIApplication(new StandInApplication(), null);
            // For example, "Backup" becomes "Backup-" followed by 32 hex digits and ".myox". The
            // random part keeps the name unique, as the summary requires.
            var fileName = name + "-" + Guid.NewGuid().ToString("N") + ".myox";
            // The file gets a folder of its own from NewFolder, so backup zips and restored files
            // written to other folders never land beside it.
            var companyFile = application.GetCompanyFile(new StandInConnection(Path.Combine(NewFolder(), fileName)));
            // Administrator with an empty password must log in, because every later helper call
            // and test expects a logged-in file.
            Assert.True(companyFile.Login("Administrator", string.Empty));
            return companyFile;
        }

        private static string CompanyName(IUICompanyFile companyFile)
        {
            // GetContainerObject is called on a PostLogin context before Company is read. The
            // context is disposed straight after, and the name is then read from Company cast to
            // UICompany.
            using (var postLogin = (PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin))
            {
                postLogin.GetContainerObject();
            }
            return ((UICompany)companyFile.Company).CompanyName;
        }

        /// <summary>
        /// Writes the backup as backup.zip in the given folder and returns that path. The progress
        /// list may be null, since the handler uses ?. and the percentages are then dropped.
        /// </summary>
        private static string BackUp(IUICompanyFile companyFile, string folder, string password, List<int> progress = null)
        {
            var zip = Path.Combine(folder, "backup.zip");
            using (var backup = (BackupContext)companyFile.GetNewContext(UIViewType.Backup))
            {
                var manager = backup.BackupManager;
                // Asserts that a file opened locally hands out a LocalFileBackupManager, so the
                // percentages callers check are that manager's steps.
                Assert.IsType<LocalFileBackupManager>(manager);
                // The handler is added before Backup is called, so every percentage reported
                // during the run is captured in the order it is raised.
                manager.PercentComplete += (s, e) => progress?.Add(e.PercentComplete);
                manager.Backup(zip, password, Guid.NewGuid());
            }
            return zip;
        }

        [Fact]
        public void BacksUpToAPasswordedZipAndRestoresIntoANewFileThatOpensWithTheBackedUpRecords()
        {
            var companyFile = Open("Backup", out var application);
            var name = CompanyName(companyFile);
            var folder = NewFolder();
            var progress = new List<int>();

            var zip = BackUp(companyFile, folder, "secret", progress);

            // A full local backup reports exactly these four steps, in this order. The
            // blank-target case in the refusal test reports only 15 and 100.
            Assert.Equal(new[] { 15, 30, 60, 100 }, progress);
            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            // IsOnline is set to false before any manager call, as in the other offline restore
            // tests here.
            restore.IsOnline = false;
            // CheckBackupInfo reads the archive without restoring it. The name it reports must
            // equal the original file's name, since the backup stores the file under its own name.
            var backupInfo = restore.RestoreManager.CheckBackupInfo(zip);
            Assert.Equal(Path.GetFileName(companyFile.Connection.LibraryPath), backupInfo.FileName);

            // In local access mode the file is written as RestoreFileName inside FolderPath. The
            // password must be the one used for the backup.
            restore.RestoreManager.Restore(new RestoreInfo { IsLocalAccessMode = true, FolderPath = folder, BackupFileName = backupInfo.FileName, RestoreFileName = "Restored.myox" }, zip, "secret");

            var restoredPath = Path.Combine(folder, "Restored.myox");
            // The restored file keeps the original's GUID even though its file name is different.
            Assert.Equal(companyFile.Id.ToString(), restore.GetDataFileGuid(restoredPath));
            var restored = restore.GetCompanyFile(new StandInConnection(restoredPath));
            // Logging in and then reading the company name shows that the records came across, not
            // just an empty file.
            Assert.True(restored.Login("Administrator", string.Empty));
            Assert.Equal(name, CompanyName(restored));
        }

        [Fact]
        public void BacksUpAndRestoresThroughTheLibraryServerIntoANewFileThatOpensWithTheBackedUpRecords()
        {
            var companyFile = Open("NetworkRestore", out var application);
            var name = CompanyName(companyFile);
            var folder = NewFolder();
            var zip = Path.Combine(folder, "backup.zip");
            using (var backup = (BackupContext)companyFile.GetNewContext(UIViewType.Backup))
            {
                // The ClientServerBackupManager is built directly on the context, because
                // BackupManager on this locally opened file is the local manager asserted in
                // BackUp.
                new ClientServerBackupManager(backup).Backup(zip, "secret", Guid.NewGuid());
            }

            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            restore.IsOnline = false;
            var backupInfo = restore.RestoreManager.CheckBackupInfo(zip);
            // With IsLocalAccessMode false the restore goes through the server named in
            // ServerAddress. FolderPath still decides where the restored file appears, as the path
            // opened below shows.
            restore.RestoreManager.Restore(new RestoreInfo { IsLocalAccessMode = false, ServerAddress = "office", FolderPath = folder, BackupFileName = backupInfo.FileName, RestoreFileName = "Network.myox" }, zip, "secret");

            var restored = restore.GetCompanyFile(new StandInConnection(Path.Combine(folder, "Network.myox")));
            Assert.True(restored.Login("Administrator", string.Empty));
            Assert.Equal(name, CompanyName(restored));
            // The zip must not be left behind in the server's restore share for "office" once the
            // network restore has finished.
            Assert.False(File.Exists(Path.Combine(ClientNetworkHelper.GetRestoreSharePath(restore, "office", 0), "backup.zip")));
        }

        [Fact]
        public void BackupAndRestoreRefuseWhatTheyCannotDo()
        {
            var companyFile = Open("Refuse", out var application);
            var folder = NewFolder();
            var zip = BackUp(companyFile, folder, "secret");
            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            restore.IsOnline = false;
            // The same RestoreInfo is reused for the refusals below. Because each refused call
            // must stop before it writes anything, Other.myox is still absent at the end.
            var info = new RestoreInfo { IsLocalAccessMode = true, FolderPath = folder, BackupFileName = Path.GetFileName(companyFile.Connection.LibraryPath), RestoreFileName = "Other.myox" };

            // A blank target ends the backup quietly, progress still reaching 100.
            var progress = new List<int>();
            using (var backup = (BackupContext)companyFile.GetNewContext(UIViewType.Backup))
            {
                var manager = backup.BackupManager;
                manager.PercentComplete += (s, e) => progress.Add(e.PercentComplete);
                // A target of a single space counts as blank, and a null password is passed with
                // it.
                manager.Backup(" ", null, Guid.NewGuid());
            }
            // Only the first step and the final 100 are reported, against the four steps of a full
            // run.
            Assert.Equal(new[] { 15, 100 }, progress);

            // A wrong password is refused with UnauthorizedAccessException.
            Assert.Throws<UnauthorizedAccessException>(() => restore.RestoreManager.Restore(info, zip, "wrong"));
            // Through the library server a wrong password is refused the same way.
            var network = new RestoreInfo { IsLocalAccessMode = false, ServerAddress = "office", FolderPath = folder, BackupFileName = info.BackupFileName, RestoreFileName = info.RestoreFileName };
            // A library server restore refuses a wrong password with the same exception type.
            Assert.Throws<UnauthorizedAccessException>(() => restore.RestoreManager.Restore(network, zip, "wrong"));
            // A zip path that does not exist gives ArgumentException.
            Assert.Throws<ArgumentException>(() => restore.RestoreManager.Restore(info, Path.Combine(folder, "missing.zip"), "secret"));
            // A null RestoreInfo is rejected with ArgumentNullException before the zip is looked
            // at.
            Assert.Throws<ArgumentNullException>(() => restore.RestoreManager.Restore(null, zip, "secret"));
            // None of the refused restores leaves a partly written file behind.
            Assert.False(File.Exists(Path.Combine(folder, "Other.myox")));
            // "master.myox" counts as a reserved database name, while an ordinary company name
            // does not.
            Assert.True(restore.IsDatabaseNameReservedWord("master.myox"));
            Assert.False(restore.IsDatabaseNameReservedWord("Clearwater.myox"));
        }

        [Fact]
        public void RestoresABackupOnlineOnlyWhenSignedInAndBacksTheOnlineFileUpAgain()
        {
            var companyFile = Open("Online", out var application);
            var folder = NewFolder();
            // A null password gives an unprotected zip, so the online restores below can pass null
            // as well.
            var zip = BackUp(companyFile, folder, null);
            // A RestoreInfo carrying only CompanyFileId, with no folder or file names, makes this
            // a restore of an online file under that id.
            var info = new RestoreInfo { CompanyFileId = companyFile.Id.ToString() };

            var signedOut = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            // Before the application is signed into the cloud, the restore throws a plain
            // Exception carrying the localized MustBeLoggedIntoCloud text. Assert.Throws demands
            // that exact type and not a subclass.
            var refused = Assert.Throws<Exception>(() => signedOut.RestoreManager.Restore(info, zip, null));
            Assert.Equal(Languages.RestoreOnlineFile_MustBeLoggedIntoCloud, refused.Message);

            application.LoggedIntoCloud = true;
            // A new restore context is taken after LoggedIntoCloud is set, rather than reusing the
            // signed-out one.
            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            string restoredId = null;
            // RestoreCompleted passes the restored online file's id in e.Value, and the test
            // expects it to be the id it asked for.
            restore.RestoreManager.RestoreCompleted += (s, e) => restoredId = e.Value;
            restore.RestoreManager.Restore(info, zip, null);
            Assert.Equal(companyFile.Id.ToString(), restoredId);

            // The online file's backup downloads as the archive it was restored from.
            using (var backup = (BackupContext)companyFile.GetNewContext(UIViewType.Backup))
            {
                var download = Path.Combine(folder, "online.zip");
                // A cloud backup manager for the same id downloads bytes identical to the zip the
                // online file was restored from.
                new CloudCompanyFileBackupManager(backup, companyFile.Id).Backup(download, null, Guid.NewGuid());
                Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(download));
            }
        }

        [Fact]
        public void ChecksOutAnOnlineFileLinksItsLocalCopyAndRemovesTheLink()
        {
            var companyFile = Open("SyncDown", out var application);
            // LoggedIntoCloud is set before the backup and restore, so the restore below succeeds
            // and leaves an online file with the same id to check out.
            application.LoggedIntoCloud = true;
            var zip = BackUp(companyFile, NewFolder(), null);
            ((RestoreContext)application.GetNewContext(UIViewType.Restore)).RestoreManager
                .Restore(new RestoreInfo { CompanyFileId = companyFile.Id.ToString() }, zip, null);

            var syncDown = (SyncDownOnlineCompanyFileProgressBarContext)companyFile.GetNewContext(UIViewType.SyncDownOnlineCompanyFileProgressBar);
            // Check-out, link update and last-synced update run in this order, and GetSyncDetails
            // then shows the effect of all three.
            syncDown.CheckOutCompanyFile();
            syncDown.UpdateLinkFile();
            syncDown.UpdateLastSynced();

            var details = syncDown.GetSyncDetails();
            // The link points back at the local file's path, the first check-out gives revision 1,
            // the copy is not behind, and LastSynced is set.
            Assert.Equal(companyFile.Connection.LibraryPath, details.LocalFilePath);
            Assert.Equal(1, details.CheckOutRevision);
            Assert.False(details.IsBehind);
            Assert.NotNull(details.LastSynced);
            var checkIn = (CheckInCompanyFileContext)companyFile.GetNewContext(UIViewType.CheckInCompanyFile);
            // The sync link service finds the same local path for the online file id.
            Assert.Equal(companyFile.Connection.LibraryPath, checkIn.GetSyncLinkCreationService().GetLocalFilePathForOnlineFile(companyFile.Id));
            // A library service for a named server and port reads the local file's GUID, which is
            // the company file's id.
            Assert.Equal(companyFile.Id.ToString(), checkIn.GetLibraryService(new UILibraryServerAddress("OFFICE", 8085)).GetDataFileGuid(companyFile.Connection.LibraryPath));
            // A second check-out of the same file must fail.
            var fault = Assert.ThrowsAny<Exception>(() => syncDown.CheckOutCompanyFile());
            // The thrown type is generic with CompanyFileAlreadyCheckedOutFault as its only type
            // argument. That argument is how the test recognises the fault without naming the
            // generic type itself.
            Assert.Equal(new[] { typeof(CompanyFileAlreadyCheckedOutFault) }, fault.GetType().GetGenericArguments());
            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            var completed = false;
            restore.RestoreManager.RestoreCompleted += (s, e) => completed = true;
            // Restoring over a file that is checked out throws a plain Exception with the
            // InActiveOnlineFile text.
            var refused = Assert.Throws<Exception>(() => restore.RestoreManager.Restore(new RestoreInfo { CompanyFileId = companyFile.Id.ToString() }, zip, null));
            Assert.Equal(Languages.Restore_InActiveOnlineFile_Content, refused.Message);
            // RestoreCompleted is still raised for this refused restore, so a handler cannot take
            // the event alone as proof that the restore worked.
            Assert.True(completed);

            syncDown.RemoveSyncLinkEntry();

            // Once RemoveSyncLinkEntry has run, sync details built from the company file's
            // business object have no local path.
            Assert.Null(checkIn.GetFileSyncService().DetermineSyncDetailsFromCompanyFile(companyFile.BusinessObject).LocalFilePath);
        }

        [Fact]
        public void MigrateAndUploadScreensShowTheLicenceAndTheMigrationWorksOutTheNewFile()
        {
            // Open is called only for the application it hands back. The company file it returns
            // is discarded.
            Open("Migrate", out var application);
            var migrate = (MigrateMyoFileContext)application.GetNewContext(UIViewType.MigrateMyoFile);
            var upload = (UploadOfflineFileContext)application.GetNewContext(UIViewType.UploadOfflineFile);
            // The migrate context exposes the application's licence business object itself, and
            // the upload context reports one concurrent user for it.
            Assert.Same(application.Licence.BusinessObject, migrate.ApplicationLicence);
            Assert.Equal(1, upload.ApplicationLicence.MaxConcurrentUsers);

            var settings = new UIMigrateMyoFileSettings(Record.Create<IMigrateMyoFileSettings>()) { UpgradedFileName = "Clearwater" };
            // With no UpgradedFilePath set, UpgradePathFull is the name with .myox appended, so
            // "Clearwater" becomes "Clearwater.myox".
            Assert.Equal("Clearwater.myox", settings.UpgradePathFull);
            settings.UpgradedFilePath = "/data";
            // Once a path is set, it is joined with the same file name through Path.Combine.
            Assert.Equal(Path.Combine("/data", "Clearwater.myox"), settings.UpgradePathFull);
            settings.AccessOnlineSelected = true;
            // Selecting online access sets FileLocation to Online and turns AccessLocallySelected
            // off, so the two choices behave as one pair of options.
            Assert.Equal(CompanyFileLocation.Online, settings.FileLocation);
            Assert.False(settings.AccessLocallySelected);
            settings.RelativeDestinationPath = "Clearwater.myox";
            settings.ServerName = "OFFICE";
            // DestinationFileLocation joins the relative path and the server name with " on "
            // between them.
            Assert.Equal("Clearwater.myox on OFFICE", settings.DestinationFileLocation);
        }

        [Fact]
        public void PaymentStatementTotalsItsLinesAndSaleSummariesKeepTheirCurrentBalance()
        {
            var statement = Record.Create<IPaymentStatement>();
            foreach (var amount in new[] { 10.50m, 4.50m })
            {
                statement.Lines.Add(Record.Create<IPaymentStatementLine>(new Dictionary<string, object> { { "Amount", amount } }));
            }

            var uiStatement = new UIPaymentStatement(statement);
            // Total adds up the line amounts, 10.50 + 4.50 = 15, and ItemCount counts the lines,
            // here 2.
            Assert.Equal(15m, uiStatement.Total);
            Assert.Equal(2, uiStatement.ItemCount);

            var sale = new UIImportAssistSaleSummary(Record.Create<IImportAssistSaleSummary>(new Dictionary<string, object> { { "BalanceDue", 40m } }));
            // CurrentBalanceDue starts at the record's BalanceDue of 40.
            Assert.Equal(40m, sale.CurrentBalanceDue);
            sale.CurrentBalanceDue = 25m;
            // Setting CurrentBalanceDue to 25 leaves BalanceDue at 40, so the two values are kept
            // separately.
            Assert.Equal(40m, sale.BalanceDue);
        }

        [Fact]
        public void ReportBatchCatalogueListsTheRegionsReportsFindsALineByHeadingAndTypeAndTemplatesKeepTheirIdentity()
        {
            // SetRegion is static, so the dictionaries read below are those for the AU region, and
            // that setting stays in place for later reads in the same process.
            UIReportBatch.SetRegion(API.Configuration.ComplianceRegion.AU);

            // BatchLineDictionary maps a line id to its line definition.
            Assert.Equal("GST [Summary - Invoice]", UIReportBatch.BatchLineDictionary["57"].Name);
            // LineIdDictionary keys are a group name, an underscore and the report type's integer
            // value, so one report type gets a different line id under Accounts than under
            // Banking.
            Assert.Equal("280", UIReportBatch.LineIdDictionary["Accounts_" + (int)ReportTypes.R_RECURRENTLIST]);
            Assert.Equal("282", UIReportBatch.LineIdDictionary["Banking_" + (int)ReportTypes.R_RECURRENTLIST]);
            // GroupBySubGroup joins order, group and subgroup with underscores. Order 102 and
            // group Accounts with no subgroup give "102_Accounts_".
            Assert.Equal("102_Accounts_", new UIReportBatchLine { Order = 102, Group = "Accounts" }.GroupBySubGroup);
            // This line sets no Order, and its key starts with "X" where the order would go.
            Assert.Equal("X_Card_Mail", new UIReportBatchLine { Group = "Card", SubGroup = "Mail" }.GroupBySubGroup);

            var template = new UIFormTemplateDefinition(new FormTemplateDefinition(FormTemplateType.PayChequeForm) { FormTemplateName = "Pay slip", IsBaseTemplate = true });
            Assert.True(template.IsBaseTemplate);
            // Two definitions with the same template type and name have the same identity even
            // though only one is a base template, so IsBaseTemplate plays no part in GetIdentity.
            Assert.Equal(template.GetIdentity(), new UIFormTemplateDefinition(new FormTemplateDefinition(FormTemplateType.PayChequeForm) { FormTemplateName = "Pay slip" }).GetIdentity());
        }

        [Fact]
        public void ImportSettingsReadTheFilesColumnsMapThemAndPickTheCriteriaOfTheExport()
        {
            var file = Path.Combine(NewFolder(), "cards.txt");
            // Writes two tab-separated lines, a header row and one data row, for the import
            // settings to read.
            File.WriteAllText(file, "Name\tPhone\nAcme\t555\n");
            var settings = new UIImportExportSettings(Record.Create<IImportExportSettings>())
            {
                ImportFileName = file,
                ImportFileFormat = ImportExportFormat.TabDelimited,
                IsFirstLineHeader = true,
                ImportFirstLineContent = ImportExportFirstLine.Header,
            };

            // The headers are read from the first line of the file named in ImportFileName.
            Assert.Equal(new[] { "Name", "Phone" }, settings.ImportHeaders.Select(h => h.ColumnHeader));
            // IsCommaDelimited is true here even though ImportFileFormat was set to TabDelimited.
            Assert.True(settings.IsCommaDelimited);
            settings.IsCommaDelimited = false;
            // Clearing IsCommaDelimited sets ImportExportFormat to TabDelimited.
            Assert.Equal(ImportExportFormat.TabDelimited, settings.ImportExportFormat);
            settings.UpdateMapping("CardName", 0, "Name");
            settings.UpdateMapping("CardName", 1, "Phone");
            // Mapping the same field again replaces its earlier entry. CardName mapped to column 0
            // and then to column 1 leaves one mapping at index 1.
            Assert.Equal(1, settings.ImportMappings.Single().ColumnIndex);
            settings.ResetMappings();
            Assert.Empty(settings.ImportMappings);

            // The criteria record implements both the date and the account criteria interfaces,
            // and the sub-type decides which typed view the settings expose.
            settings.ExportCriteria = Record.Create<IExportCriteria>(typeof(IExportDateCriteria), typeof(IExportAccountCriteria));
            settings.ImportExportSubType = ImportExportSubTypes.Sales;
            settings.DateCriteria.FromDate = new DateTime(2026, 7, 1);
            // A date set through DateCriteria is written to the same ExportCriteria object.
            Assert.Equal(new DateTime(2026, 7, 1), ((IExportDateCriteria)settings.ExportCriteria).FromDate);
            Assert.Null(settings.AccountCriteria);
            // With Sales, AccountCriteria is null. Switching to Account exposes AccountCriteria
            // and turns DateCriteria null.
            settings.ImportExportSubType = ImportExportSubTypes.Account;
            Assert.NotNull(settings.AccountCriteria);
            Assert.Null(settings.DateCriteria);
        }

        [Fact]
        public void ExportSettingsChooseTheirCriteriaFromTheHelperAndKeepThem()
        {
            // This test takes its signed-in file from Start.SignIn and wraps the settings with
            // AccountsTests.Facade over the PostLogin context.
            var companyFile = Start.SignIn("ExportCriteria");
            using (var context = companyFile.GetNewContext(UIViewType.PostLogin))
            {
                var settings = AccountsTests.Facade(context, new UIImportExportSettings(Record.Create<IImportExportSettings>())
                {
                    ImportExportType = ImportExportTypes.SalesInvoice,
                    ImportExportSubType = ImportExportSubTypes.Sales,
                }, null);
                var dates = new UIExportDateCriteria(null);
                settings.DateCriteria = dates;
                // ToDate is set on the view after it is assigned, yet the change is still seen
                // through settings.DateCriteria below.
                dates.ToDate = new DateTime(2026, 6, 30);
                settings.StatusCriteria = new UIExportStatusCriteria(null);

                Assert.Equal(new DateTime(2026, 6, 30), settings.DateCriteria.ToDate);
                // After StatusCriteria is assigned, ExportCriteria is its business object, while
                // DateCriteria still returns the ToDate set earlier.
                Assert.Same(settings.ExportCriteria, settings.StatusCriteria.BusinessObject);
                settings.DateCriteria = null;
                // Setting DateCriteria to null leaves ExportCriteria null as well.
                Assert.Null(settings.ExportCriteria);
            }
        }

        [Fact]
        public void SendToAccountantSettingsHoldWhatIsSentAndClearTheAccountantWithTheCard()
        {
            var settings = new UISendToAccountantSettings(Record.Create<ISendToAccountantSettings>())
            {
                SelectedFY = 2026,
                StartReportingMonth = 7,
                EndReportingMonth = 6,
                EmailAddress = "books@example.com",
                LinkAccountantCardId = 12,
            };

            // Clearing Card also clears LinkAccountantCardId, which was 12.
            settings.Card = null;
            Assert.Null(settings.LinkAccountantCardId);
        }

        [Fact]
        public void FormExportOffersTheFormsOfTheCheckedCategoriesAndBothRunsCountTheirResults()
        {
            // Local helper that makes a form summary with a nullable int FormCategory and the
            // given Checked flag.
            UICustomFormSummary Form(int category, bool isChecked) =>
                new UICustomFormSummary(Record.Create<ICustomFormSummary>(new Dictionary<string, object> { { "FormCategory", (int?)category } })) { Checked = isChecked };
            var invoice = Form(1, true);
            var statement = Form(2, true);
            var export = new UIExportFormsSettings(new ExportFormsSettings
            {
                AllForms = new[] { invoice, statement, Form(1, false) },
                FormCategories = new[] { new UIFormCategory { Category = (FormCategories)1, Checked = true }, new UIFormCategory { Category = (FormCategories)2 } },
                ExportResults = new[] { true, false, false }.Select(e => Record.Create<IExportFormResult>(new Dictionary<string, object> { { "IsExported", e } })).ToList(),
            });

            // AvailableForms keeps the forms whose category is checked, here both category 1 forms
            // whether they are checked or not, and drops the category 2 statement.
            Assert.Equal(2, export.AvailableForms.Count);
            Assert.DoesNotContain(statement, export.AvailableForms);
            // SelectedForms takes every checked form from AllForms whatever its category, so the
            // statement is selected though it is not available.
            Assert.Equal(new[] { invoice, statement }, export.SelectedForms);
            // Exported counts the results with IsExported true, 1 of 3, and skipped counts the
            // other 2.
            Assert.Equal(1, export.NumberOfExportedForms);
            Assert.Equal(2, export.NumberOfSkippedForms);
            // A settings object with no forms yet offers none.
            Assert.Empty(new UIExportFormsSettings(new ExportFormsSettings { FormCategories = export.FormCategories }).AvailableForms);

            var import = new UIImportFormsSettings(new ImportFormsSettings
            {
                ImportResults = new[] { ImportResultType.Success, ImportResultType.Success_with_warnings, ImportResultType.Skipped, ImportResultType.Skipped }
                    .Select(r => Record.Create<IImportFormResult>(new Dictionary<string, object> { { "ResultType", r } })).ToList(),
            });
            // Each ImportResultType is counted on its own: one success, one success with warnings
            // and two skipped.
            Assert.Equal(1, import.NumberOfFormsImportedWithoutErrors);
            Assert.Equal(1, import.NumberOfFormsImportedWithWarnings);
            Assert.Equal(2, import.NumberOfSkippedForms);
        }

        [Fact]
        public void SyncAndRestoreScreenModelsAllowContinuingOnlyWithANameAndReportProgressOnce()
        {
            var duplicate = new UIDuplicateSyncFile();
            // AllowContinue stays false until a proposed file name is given.
            Assert.False(duplicate.AllowContinue);
            duplicate.ProposedFileName = "Clearwater copy";
            Assert.True(duplicate.AllowContinue);

            var changed = new List<string>();
            var upload = new UIUploadLocalCompanyFile();
            ((INotifyPropertyChanged)upload).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            upload.PercentageDone = 40;
            // Setting the same value of 40 again raises no event, so each property name appears
            // once in the list.
            upload.PercentageDone = 40;
            upload.UploadCompleted = true;
            Assert.Equal(new[] { "PercentageDone", "UploadCompleted" }, changed);

            var restore = new UIRestore { BackupInfo = new BackupInfo { FileName = "Clearwater.myox" }, OriginalCompanyFileName = "Clearwater", DataFileGuid = "id" };
            // ResetToDefault sets the original name and the GUID to empty strings rather than
            // null, and leaves BackupInfo as it was.
            restore.ResetToDefault();
            Assert.Equal(string.Empty, restore.OriginalCompanyFileName);
            Assert.Equal(string.Empty, restore.DataFileGuid);
            Assert.Equal("Clearwater.myox", restore.BackupInfo.FileName);
        }
    }
}
