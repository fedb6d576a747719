// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company preferences record.
    /// </summary>
    public class CompanyPreferencesService : StandInValidatingService, ICompanyPreferencesService
    {
        public CompanyPreferencesService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompanyPreferences GetPreferences()
        {
            return Data.Single<ICompanyPreferences>(SetType.CompanyPreference);
        }
    }
}
