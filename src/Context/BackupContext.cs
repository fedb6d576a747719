/*
 * Picks the backup strategy for the open company file and provides the cloud and library services
 * that backup code needs. Online files get a cloud backup manager, files opened with local file
 * access get a local file manager, and all others get a client-server manager. The cloud file
 * client and library services are created on first use and then kept in fields for later calls.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class BackupContext : UIContext, IBackupContext
    {
        /// <summary>
        /// Stays null until CloudFileClientService is first read while logged into the cloud.
        /// </summary>
        private ICloudFileClientService _cloudFileClientService;
        private ILibraryService _libraryService;
        public BackupContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public bool IsOnline => CompanyFile.IsOnlineFile;

        /// <summary>
        /// The checks run in order, so an online file uses the cloud manager even if local file
        /// access is also set. A new manager instance is created on every read.
        /// </summary>
        public IBackupManager BackupManager
        {
            get
            {
                if (CompanyFile.IsOnlineFile)
                {
                    return new CloudCompanyFileBackupManager(this, CompanyFile.Id);
                }
                
                if (CompanyFile.IsLocalFileAccess)
                {
                    return new LocalFileBackupManager(this);
                }

                return new ClientServerBackupManager(this);
            }
        }

        /// <summary>
        /// Returns null whenever the user is not logged into the cloud. After the first logged-in
        /// read creates the service, that same instance is returned on later reads.
        /// </summary>
        public ICloudFileClientService CloudFileClientService
        {
            get
            {
                if (!LoggedIntoCloud)
                {
                    return null;
                }

                return _cloudFileClientService ?? (_cloudFileClientService = this.CreateCollabService<ICloudFileClientService>());
            }
        }

        /// <summary>
        /// Created once from the connection's server and the server locator port, then reused on
        /// every later read.
        /// </summary>
        public ILibraryService LibraryService
        {
            get
            {
                return _libraryService ?? (_libraryService = CreateLibraryService(CompanyFile.Connection.Server,
                           CompanyFile.ServerLocatorPort));
            }
        }

        /// <summary>
        /// Only online files report their real id. Every other file yields Guid.Empty.
        /// </summary>
        public Guid GetCompanyFileId()
        {
            return CompanyFile.IsOnlineFile ? CompanyFile.Id : Guid.Empty;
        }
    }
}
