/*
 * Defines the UI context for user login. It covers login and logout, linking or creating users
 * with a Mydot username, getting a company file for a connection, and creating services for that
 * file.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IUserLoginContext : IUIContext
    {
        bool LoggedIntoCloud { get; set; }

        IUICompanyFile GetCompanyFile(IConnection connection);
        TService CreateService<TService>(IUICompanyFile companyFile) where TService : class, IServiceBase;
        bool Login(string userName, string password);
        void Logout();
        bool LoginAndLinkMydot(string userName, string password, string mydotUsername);
        void ClearCompanyFile();
        /// <summary>
        /// Returns a string, whereas LoginAndLinkMydot returns only a success flag.
        /// </summary>
        string CreateNewUserForMydot(string userName, string password, string mydotUsername);
        bool LoginAsMydotUsername(string mydotUsername);
    }
}
