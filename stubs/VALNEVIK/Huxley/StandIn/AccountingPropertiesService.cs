// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The file's accounting properties (financial year and periods).
    /// </summary>
    public class AccountingPropertiesService : StandInService, IAccountingPropertiesService
    {
        public AccountingPropertiesService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IAccountingProperties GetAccountingProperties()
        {
            return Data.Single<IAccountingProperties>(SetType.AccountingProperties);
        }
    }
}
