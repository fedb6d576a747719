// Business-layer stand-in.
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The chart of accounts in account number order.
    /// </summary>
    public class AccountListContainerService : AccountsContainerService<IAccountListContainer>, IAccountListContainerService
    {
        public AccountListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IAccountListContainer Load(int? id)
        {
            return new AccountListContainer { Accounts = Data.List<IAccount>(SetType.AccountSet).Select(AccountContainerService.WithOpeningBalance).OrderBy(a => a.Identifier).ToList() };
        }
    }
}
