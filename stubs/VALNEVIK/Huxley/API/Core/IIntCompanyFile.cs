// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// An open company file: its identity, connection, licence and the signed-in session.
    /// </summary>
    public interface IIntCompanyFile : IDisposable
    {
        /// <summary>
        /// The application that opened the file.
        /// </summary>
        IApplication Application { get; }

        Guid Id { get; }

        Guid GetCreationFileId(int serverLocatorPort);

        IUserEntitlementContainer UserEntitlements { get; }

        ICompanyFileLicence Licence { get; }

        IConnection Connection { get; }

        IBRVPolicy BRVPolicy { get; }

        IProductProfile ProductProfile { get; }

        ICulture Culture { get; }

        Guid? LoginSessionId { get; }

        /// <summary>
        /// Signs in with a user name and password; false when they do not match a user.
        /// </summary>
        bool Login(string userName, string password);

        bool Login(string mydotUsername);

        bool LoginAndLinkMydot(string userName, string password, string mydotUsername);

        void Logout();

        IBackupManager BackupManager { get; }

        bool IsConnectionToLocalServer { get; }

        IServiceContext ServiceContext { get; }

        void RefreshLicence();

        bool ProxyServiceRequired { get; set; }

        bool IsOnlineFile { get; }
    }
}
