// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The easy-setup accounts step: the chart of accounts to review, add to and give opening
    /// balances; saving stores each account.
    /// </summary>
    public class ESAAccountsContainerService : AccountsContainerService<IESAAccountsContainer>, IESAAccountsContainerService
    {
        public ESAAccountsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IESAAccountsContainer Load(int? id)
        {
            return new ESAAccountsContainer { Accounts = Data.List<IAccount>(SetType.AccountSet).Select(AccountContainerService.WithOpeningBalance).OrderBy(a => a.Identifier).ToList() };
        }

        protected override IEnumerable<object> RecordsOf(IESAAccountsContainer container)
        {
            return container.Accounts ?? new List<IAccount>();
        }

        protected override void Save(IESAAccountsContainer container)
        {
            foreach (var account in container.Accounts ?? new List<IAccount>())
            {
                AccountContainerService.Store(Data, account);
            }
        }
    }
}
