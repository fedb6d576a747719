// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Each user's preferences.
    /// </summary>
    public class UserPreferencesService : StandInValidatingService, IUserPreferencesService
    {
        public UserPreferencesService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IUserPreferences GetPreferences(int userId)
        {
            return Data.Find<IUserPreferences>(SetType.UserPreferences, p => p.UserRecordId == userId);
        }
    }
}
