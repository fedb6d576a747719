using System;
using System.Collections.Generic;
using System.IO;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Application;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Company;
using VALNEVIK.Huxley.UI.Resources;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    public class BackupSyncTests
    {
        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A signed-in new company file in a folder of its own: a backup copies the file to the
        /// temp folder under its own name, so it must not live there.
        /// </summary>
        private static IUICompanyFile Open(string name, out UIApplication application)
        {
            application = new UIApplication(new StandInApplication(), null);
            var companyFile = application.GetCompanyFile(new StandInConnection(Path.Combine(NewFolder(), name + ".myox")));
            Assert.True(companyFile.Login("Administrator", string.Empty));
            return companyFile;
        }

        private static string CompanyName(IUICompanyFile companyFile)
        {
            using (var postLogin = (PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin))
            {
                postLogin.GetContainerObject();
            }
            return ((UICompany)companyFile.Company).CompanyName;
        }

        private static string BackUp(IUICompanyFile companyFile, string folder, string password, List<int> progress = null)
        {
            var zip = Path.Combine(folder, "backup.zip");
            using (var backup = (BackupContext)companyFile.GetNewContext(UIViewType.Backup))
            {
                var manager = backup.BackupManager;
                Assert.IsType<LocalFileBackupManager>(manager);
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

            Assert.Equal(new[] { 15, 30, 60, 100 }, progress);
            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            restore.IsOnline = false;
            var backupInfo = restore.RestoreManager.CheckBackupInfo(zip);
            Assert.Equal(Path.GetFileName(companyFile.Connection.LibraryPath), backupInfo.FileName);

            restore.RestoreManager.Restore(new RestoreInfo { IsLocalAccessMode = true, FolderPath = folder, BackupFileName = backupInfo.FileName, RestoreFileName = "Restored.myox" }, zip, "secret");

            var restoredPath = Path.Combine(folder, "Restored.myox");
            Assert.Equal(companyFile.Id.ToString(), restore.GetDataFileGuid(restoredPath));
            var restored = restore.GetCompanyFile(new StandInConnection(restoredPath));
            Assert.True(restored.Login("Administrator", string.Empty));
            Assert.Equal(name, CompanyName(restored));
        }

        [Fact]
        public void BackupAndRestoreRefuseWhatTheyCannotDo()
        {
            var companyFile = Open("Refuse", out var application);
            var folder = NewFolder();
            var zip = BackUp(companyFile, folder, "secret");
            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            restore.IsOnline = false;
            var info = new RestoreInfo { IsLocalAccessMode = true, FolderPath = folder, BackupFileName = Path.GetFileName(companyFile.Connection.LibraryPath), RestoreFileName = "Other.myox" };

            // A blank target ends the backup quietly, progress still reaching 100.
            var progress = new List<int>();
            using (var backup = (BackupContext)companyFile.GetNewContext(UIViewType.Backup))
            {
                var manager = backup.BackupManager;
                manager.PercentComplete += (s, e) => progress.Add(e.PercentComplete);
                manager.Backup(" ", null, Guid.NewGuid());
            }
            Assert.Equal(new[] { 15, 100 }, progress);

            Assert.Throws<UnauthorizedAccessException>(() => restore.RestoreManager.Restore(info, zip, "wrong"));
            Assert.Throws<ArgumentException>(() => restore.RestoreManager.Restore(info, Path.Combine(folder, "missing.zip"), "secret"));
            Assert.Throws<ArgumentNullException>(() => restore.RestoreManager.Restore(null, zip, "secret"));
            Assert.False(File.Exists(Path.Combine(folder, "Other.myox")));
            Assert.True(restore.IsDatabaseNameReservedWord("master.myox"));
            Assert.False(restore.IsDatabaseNameReservedWord("Clearwater.myox"));
        }

        [Fact]
        public void RestoresABackupOnlineOnlyWhenSignedInAndBacksTheOnlineFileUpAgain()
        {
            var companyFile = Open("Online", out var application);
            var folder = NewFolder();
            var zip = BackUp(companyFile, folder, null);
            var info = new RestoreInfo { CompanyFileId = companyFile.Id.ToString() };

            var signedOut = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            var refused = Assert.Throws<Exception>(() => signedOut.RestoreManager.Restore(info, zip, null));
            Assert.Equal(Languages.RestoreOnlineFile_MustBeLoggedIntoCloud, refused.Message);

            application.LoggedIntoCloud = true;
            var restore = (RestoreContext)application.GetNewContext(UIViewType.Restore);
            string restoredId = null;
            restore.RestoreManager.RestoreCompleted += (s, e) => restoredId = e.Value;
            restore.RestoreManager.Restore(info, zip, null);
            Assert.Equal(companyFile.Id.ToString(), restoredId);

            // The online file's backup downloads as the archive it was restored from.
            using (var backup = (BackupContext)companyFile.GetNewContext(UIViewType.Backup))
            {
                var download = Path.Combine(folder, "online.zip");
                new CloudCompanyFileBackupManager(backup, companyFile.Id).Backup(download, null, Guid.NewGuid());
                Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(download));
            }
        }

        [Fact]
        public void ChecksOutAnOnlineFileLinksItsLocalCopyAndRemovesTheLink()
        {
            var companyFile = Open("SyncDown", out var application);
            application.LoggedIntoCloud = true;
            var zip = BackUp(companyFile, NewFolder(), null);
            ((RestoreContext)application.GetNewContext(UIViewType.Restore)).RestoreManager
                .Restore(new RestoreInfo { CompanyFileId = companyFile.Id.ToString() }, zip, null);

            var syncDown = (SyncDownOnlineCompanyFileProgressBarContext)companyFile.GetNewContext(UIViewType.SyncDownOnlineCompanyFileProgressBar);
            syncDown.CheckOutCompanyFile();
            syncDown.UpdateLinkFile();
            syncDown.UpdateLastSynced();

            var details = syncDown.GetSyncDetails();
            Assert.Equal(companyFile.Connection.LibraryPath, details.LocalFilePath);
            Assert.Equal(1, details.CheckOutRevision);
            Assert.False(details.IsBehind);
            Assert.NotNull(details.LastSynced);
            var checkIn = (CheckInCompanyFileContext)companyFile.GetNewContext(UIViewType.CheckInCompanyFile);
            Assert.Equal(companyFile.Connection.LibraryPath, checkIn.GetSyncLinkCreationService().GetLocalFilePathForOnlineFile(companyFile.Id));
            var fault = Assert.ThrowsAny<Exception>(() => syncDown.CheckOutCompanyFile());
            Assert.Equal(new[] { typeof(CompanyFileAlreadyCheckedOutFault) }, fault.GetType().GetGenericArguments());

            syncDown.RemoveSyncLinkEntry();

            Assert.Null(checkIn.GetFileSyncService().DetermineSyncDetailsFromCompanyFile(companyFile.BusinessObject).LocalFilePath);
        }
    }
}
