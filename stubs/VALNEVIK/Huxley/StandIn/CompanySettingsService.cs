// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company settings record.
    /// </summary>
    public class CompanySettingsService : StandInService, ICompanySettingsService
    {
        public CompanySettingsService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompanySettings GetSettings()
        {
            return Data.Single<ICompanySettings>(SetType.CompanySettings);
        }
    }
}
