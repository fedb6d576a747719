// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One account of the chart of accounts, with its balance, for the account screen.
    /// </summary>
    public class AccountContainerService : AccountsContainerService<IAccountContainer>, IAccountContainerService
    {
        public AccountContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// A new account: postable, shown, with a zero opening balance.
        /// </summary>
        public static IAccount NewAccount()
        {
            return Record.Create<IAccount>(new Dictionary<string, object>
            {
                { nameof(IAccount.OpeningBalance), Record.Create<IMutableAmount>() },
                { nameof(IAccount.IsPostable), true },
                { nameof(IAccount.IsVisible), true },
                { nameof(IAccount.Level), 2 },
            });
        }

        /// <summary>
        /// The account with an opening balance to edit, zero when it has none yet.
        /// </summary>
        public static IAccount WithOpeningBalance(IAccount account)
        {
            if (account != null && account.OpeningBalance == null)
            {
                account.OpeningBalance = Record.Create<IMutableAmount>();
            }
            return account;
        }

        protected override IAccountContainer Load(int? id)
        {
            var account = id.HasValue && id.Value != 0 ? Data.Get<IAccount>(SetType.AccountSet, id.Value) : NewAccount();
            WithOpeningBalance(account);
            return new AccountContainer
            {
                Account = account,
                AccountBalance = account == null ? null : BalancesAccountContainerService.BalanceOf(Data, account),
            };
        }

        protected override IEnumerable<object> RecordsOf(IAccountContainer container)
        {
            yield return container.Account;
        }

        protected override void Save(IAccountContainer container)
        {
            Store(Data, container.Account);
        }

        /// <summary>
        /// Stores an account with its credit/debit flag set from its number, under the header
        /// before it in its class at a level above it when it has none.
        /// </summary>
        public static void Store(CompanyFileData data, IAccount account)
        {
            // The first character of the number gives the class: 2, 3, 4 and 8 carry credit balances.
            Record.Set(account, nameof(IAccount.IsCredit), !string.IsNullOrEmpty(account.Identifier) && "2348".IndexOf(account.Identifier[0]) >= 0);
            if (!account.ParentAccountId.HasValue && !string.IsNullOrEmpty(account.Identifier))
            {
                account.ParentAccountId = data.List<IAccount>(SetType.AccountSet)
                    .Where(a => a.IsHeader && a.Id != account.Id && a.Level < account.Level && a.Identifier?[0] == account.Identifier[0] && string.CompareOrdinal(a.Identifier, account.Identifier) < 0)
                    .OrderBy(a => a.Identifier, StringComparer.Ordinal).LastOrDefault()?.Id;
            }
            data.Save(SetType.AccountSet, account);
        }
    }
}
