// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Security.Principal;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Adds the company file's users. A user needs a name no other user has, as sign-in finds a
    /// user by name.
    /// </summary>
    public class UserService : StandInService, IUserService
    {
        public UserService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IIdentity CreateNewUserForMydot(string userName, string password, string mydotUsername)
        {
            var values = new Dictionary<string, object>
            {
                { nameof(IUser.UserName), userName },
                { "MydotUsername", mydotUsername },
            };
            var results = new List<IValidationResult>();
            var user = Record.Create<IUser>(values);
            ValidationFinding.RequireText(results, user, nameof(IUser.UserName), userName);
            if (results.Count == 0 && Data.Find<IUser>(SetType.User, u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase)) != null)
            {
                results.Add(ValidationFinding.Error(user, nameof(IUser.UserName), RuleCode.NotUnique));
            }
            StopOnError(results);
            var id = CompanyFileSeed.AddUser(Data, values, password);
            return Data.Get<IUser>(SetType.User, id).Principal.Identity;
        }
    }
}
