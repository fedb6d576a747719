// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// An open company file: the records in memory for its path and one sign-in session. Sign-in
    /// checks the stored users and passwords. The licence it reports is the file's own, never
    /// activated.
    /// </summary>
    public class StandInCompanyFile : IIntCompanyFile
    {
        private readonly StandInApplication _application;
        private IUserEntitlementContainer _session;
        private Guid? _loginSessionId;
        private ICompanyFileLicence _licence;

        public StandInCompanyFile(StandInApplication application, IConnection connection, CompanyFileData data)
        {
            _application = application;
            Connection = connection;
            Data = data;
            ServiceContext = new LocalServiceContext();
            BRVPolicy = Record.Create<IBRVPolicy>();
            Culture = Record.Create<ICulture>();
        }

        public CompanyFileData Data { get; }

        API.IApplication IIntCompanyFile.Application => _application;

        public Guid Id => Data.Id;

        public Guid GetCreationFileId(int serverLocatorPort)
        {
            return Data.Id;
        }

        public IUserEntitlementContainer UserEntitlements => _session;

        /// <summary>
        /// The signed-in user's record id; 0 when nobody is signed in.
        /// </summary>
        public int UserId => _session?.User?.Id ?? 0;

        public ICompanyFileLicence Licence => _licence ?? (_licence = Data.Licence);

        public IConnection Connection { get; }

        public IBRVPolicy BRVPolicy { get; }

        public IProductProfile ProductProfile => Data.ProductProfile;

        public ICulture Culture { get; }

        public Guid? LoginSessionId => _loginSessionId;

        /// <summary>
        /// True only for an active stored user whose password matches.
        /// </summary>
        public bool Login(string userName, string password)
        {
            Logout();
            var user = Data.Find<IUser>(SetType.User, u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
            if (user == null || !user.IsActive || !Data.CheckPassword(user.Id, password))
            {
                return false;
            }
            StartSession(user);
            return true;
        }

        /// <summary>
        /// Signs in the user linked to the online identity; false when no user is linked to it.
        /// </summary>
        public bool Login(string mydotUsername)
        {
            Logout();
            if (string.IsNullOrWhiteSpace(mydotUsername))
            {
                return false;
            }
            var user = Data.Find<IUser>(SetType.User, u => string.Equals(Record.Get<string>(u, "MydotUsername"), mydotUsername, StringComparison.OrdinalIgnoreCase));
            if (user == null || !user.IsActive)
            {
                return false;
            }
            StartSession(user);
            return true;
        }

        /// <summary>
        /// Signs in with a user name and password and, when that succeeds, links the user to the
        /// online identity.
        /// </summary>
        public bool LoginAndLinkMydot(string userName, string password, string mydotUsername)
        {
            if (!Login(userName, password))
            {
                return false;
            }
            var user = Data.Get<IUser>(SetType.User, UserId);
            Record.Set(user, "MydotUsername", mydotUsername);
            Data.Save(SetType.User, user);
            return true;
        }

        public void Logout()
        {
            _session = null;
            _loginSessionId = null;
        }

        /// <summary>
        /// Files are opened by path in this process, so backups go through the stand-in only.
        /// </summary>
        public IBackupManager BackupManager => null;

        public bool IsConnectionToLocalServer => true;

        public IServiceContext ServiceContext { get; }

        public void RefreshLicence()
        {
            _licence = Data.Licence;
        }

        public bool ProxyServiceRequired { get; set; }

        public bool IsOnlineFile => false;

        public void Dispose()
        {
            // The records stay in memory for the next open of the same path.
            Logout();
        }

        private void StartSession(IUser user)
        {
            var entitlements = Record.Get<IEnumerable<IEntitlement>>(user, "Entitlements") ?? Enumerable.Empty<IEntitlement>();
            _session = Record.Create<IUserEntitlementContainer>(new Dictionary<string, object>
            {
                { nameof(IUserEntitlementContainer.User), user },
                { nameof(IUserEntitlementContainer.Entitlements), entitlements.ToList() },
            });
            _loginSessionId = Guid.NewGuid();
        }
    }
}
