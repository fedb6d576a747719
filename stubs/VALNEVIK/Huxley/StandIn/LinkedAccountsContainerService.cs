// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company's linked (default) accounts; saving stores the account each one points at.
    /// </summary>
    public class LinkedAccountsContainerService : AccountsContainerService<ILinkedAccountsContainer>, ILinkedAccountsContainerService
    {
        public LinkedAccountsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ILinkedAccountsContainer> GetLinkedAccountContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Compose(objectSetVersions, Load(null));
        }

        protected override ILinkedAccountsContainer Load(int? id)
        {
            return new LinkedAccountsContainer { LinkedAccounts = Data.List<IDefaultAccountSetting>(SetType.DefaultAccount).ToList() };
        }

        protected override void Save(ILinkedAccountsContainer container)
        {
            foreach (var setting in container.LinkedAccounts ?? new List<IDefaultAccountSetting>())
            {
                Data.Save(SetType.DefaultAccount, setting);
            }
        }
    }
}
