// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The default account of each setting type.
    /// </summary>
    public class DefaultAccountSettingsService : StandInService, IDefaultAccountSettingsService
    {
        public DefaultAccountSettingsService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<IDefaultAccountSetting> GetDefaultAccounts()
        {
            return Data.List<IDefaultAccountSetting>(SetType.DefaultAccount);
        }
    }
}
