/*
 * Handles login: it gets company files from the application and creates services. It signs users
 * in and out of the current company file and links or creates users for a mydot username. Most
 * members forward to either the application or the company file, so those that use CompanyFile
 * need one set first.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class UserLoginContext : UIContext, IUserLoginContext
    {
        public UserLoginContext(IUIApplication application)
            : base(application)
        { }

        public UserLoginContext(IUICompanyFile companyFile)
            : base(companyFile)
        { }

        public IUICompanyFile GetCompanyFile(IConnection connection)
        {
            return Application.GetCompanyFile(connection);
        }

        /// <summary>
        /// Creates the service for the given company file rather than this context's own.
        /// </summary>
        public TService CreateService<TService>(IUICompanyFile companyFile) where TService : class, IServiceBase
        {
            return Application.CreateService<TService>(companyFile);
        }

        /// <summary>
        /// Passes the credentials to the company file and returns its result.
        /// </summary>
        public bool Login(string userName, string password)
        {
            return CompanyFile.Login(userName, password);
        }

        public void Logout()
        {
            CompanyFile.Logout();
        }

        /// <summary>
        /// Reads and writes the flag on the application, so all contexts sharing that application
        /// see the same value.
        /// </summary>
        public bool LoggedIntoCloud
        {
            get
            {
                return Application.LoggedIntoCloud;
            }
            set
            {
                Application.LoggedIntoCloud = value;
            }
        }

        /// <summary>
        /// After this, the members that call CompanyFile need a company file set again before use.
        /// </summary>
        public void ClearCompanyFile()
        {
            CompanyFile = null;
        }

        public bool LoginAndLinkMydot(string userName, string password, string mydotUsername)
        {
            return CompanyFile.LoginAndLinkMydot(userName, password, mydotUsername);
        }

        /// <summary>
        /// Creates the user through a user service bound to the current company file and returns
        /// only the new identity's name.
        /// </summary>
        public string CreateNewUserForMydot(string username, string password, string mydotUsername)
        {
            var userService = Application.CreateService<IUserService>(this.CompanyFile);
            var userIdentity = userService.CreateNewUserForMydot(username, password, mydotUsername);
            return userIdentity.Name;
        }

        /// <summary>
        /// Uses the company file's single-argument Login, so only the mydot username is passed and
        /// no password.
        /// </summary>
        public bool LoginAsMydotUsername(string mydotUsername)
        {
            return CompanyFile.Login(mydotUsername);
        }
    }
}
