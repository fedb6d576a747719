// Business-layer stand-in.
using System.Collections.Generic;
using System.Security.Principal;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Adds the company file's users.
    /// </summary>
    public class UserService : StandInService, IUserService
    {
        public UserService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IIdentity CreateNewUserForMydot(string userName, string password, string mydotUsername)
        {
            var id = CompanyFileSeed.AddUser(Data, new Dictionary<string, object>
            {
                { nameof(IUser.UserName), userName },
                { "MydotUsername", mydotUsername },
            }, password);
            return Data.Get<IUser>(SetType.User, id).Principal.Identity;
        }
    }
}
