// Business-layer stand-in.
using System.Security.Principal;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IUserService : IServiceBase
    {
        /// <summary>
        /// Adds a user with this name and password, linked to the mydot username, and gives back
        /// its identity.
        /// </summary>
        IIdentity CreateNewUserForMydot(string userName, string password, string mydotUsername);
    }
}
