// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The balance of each account: its opening balance plus what the recorded journal entries
    /// posted to it; also the balance of one account a screen asks for by its id.
    /// </summary>
    public class BalancesAccountContainerService : AccountsContainerService<IBalancesAccountContainer>, IBalancesAccountContainerService, IAccountBalanceService
    {
        public BalancesAccountContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBalancesAccountContainer> GetBalancesAccountContainer(IEnumerable<IObjectSetVersion> objectSetVersions, bool isConversionMonthTheStartMonthOfFinancialYear)
        {
            return Compose(objectSetVersions, Load(null));
        }

        public static IAccountBalance BalanceOf(CompanyFileData data, IAccount account)
        {
            return Record.Create<IAccountBalance>(new Dictionary<string, object>
            {
                { nameof(IAccountBalance.AccountId), account.Id },
                { nameof(IAccountBalance.CurrentBalance), Record.Create<IAmount>(new Dictionary<string, object> { { nameof(IAmount.Value), Ledger.Balance(data, account) } }) },
            });
        }

        public IAccountBalance GetItemByAccountId(int accountId)
        {
            var account = Data.Get<IAccount>(SetType.AccountSet, accountId);
            return account == null ? null : BalanceOf(Data, account);
        }

        protected override IBalancesAccountContainer Load(int? id)
        {
            return new BalancesAccountContainer
            {
                AccountBalances = Data.List<IAccount>(SetType.AccountSet)
                    .Where(a => !id.HasValue || id.Value == 0 || a.Id == id.Value)
                    .Select(a => BalanceOf(Data, a)).ToList(),
            };
        }

        /// <summary>
        /// The balances are stored through each account's opening balance.
        /// </summary>
        protected override void Save(IBalancesAccountContainer container)
        {
            foreach (var balance in container.AccountBalances ?? Enumerable.Empty<IAccountBalance>())
            {
                var account = Data.Get<IAccount>(SetType.AccountSet, balance.AccountId);
                if (account == null)
                {
                    continue;
                }
                account.OpeningBalance = account.OpeningBalance ?? Record.Create<IMutableAmount>();
                account.OpeningBalance.Value = balance.CurrentBalance.Value - Ledger.Movement(Data, account);
                Data.Save(SetType.AccountSet, account);
            }
        }
    }
}
