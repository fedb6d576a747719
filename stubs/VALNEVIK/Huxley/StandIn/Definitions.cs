// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The members of stand-in records that are computed from the record's own values.
    /// </summary>
    public static class Definitions
    {
        private static bool _registered;

        public static void Register()
        {
            if (_registered)
            {
                return;
            }
            _registered = true;
            CardDefinitions.Register();
            CompanySetupDefinitions.Register();

            // The administrator holds every role; other users the role ids stored on them.
            Record.Define<IUser>("IsInRole", (user, arguments) =>
                Record.Get<bool>(user, "IsAdministrator") || RoleIds(user).Contains(Convert.ToInt32(arguments[0])));
            Record.Define<IUser>("Principal", (user, arguments) =>
                new GenericPrincipal(new GenericIdentity(user.UserName ?? string.Empty),
                    Record.Get<bool>(user, "IsAdministrator") ? new[] { "Administrator" } : new string[0]));

            // Accounts numbered 1 to 3 (assets, liabilities, equity) are on the balance sheet, the
            // others on the profit and loss.
            Record.Define<IAccount>("IsBalanceSheetAccount", (account, arguments) => AccountClass(account) >= 1 && AccountClass(account) <= 3);
            Record.Define<IAccount>("IsProfitAndLossAccount", (account, arguments) => AccountClass(account) >= 4);
            Record.Define<IAccount>("IsNew", (account, arguments) => account.Id == 0);

            // Account lookup rows are projected from the accounts: the same classes, the opening
            // balance as a plain value, and the current balance from it (the stand-in posts no
            // journal lines).
            Record.Define<IAccountLookup>("IsBalanceSheetAccount", (lookup, arguments) => AccountClass(lookup.Identifier) >= 1 && AccountClass(lookup.Identifier) <= 3);
            Record.Define<IAccountLookup>("IsProfitAndLossAccount", (lookup, arguments) => AccountClass(lookup.Identifier) >= 4);
            Record.Define<IAccountLookup>("IsBankingAccount", (lookup, arguments) => lookup.SubType == SubAccountType.Bank || lookup.SubType == SubAccountType.CreditCard);
            Record.Define<IAccountLookup>("OpeningBalance", (lookup, arguments) => Record.Get<IAmount>(lookup, "OpeningBalance")?.Value ?? Record.Get<decimal>(lookup, "OpeningBalance"));
            Record.Define<IAccountLookup>("CurrentBalance", (lookup, arguments) => lookup.OpeningBalance);
            Record.Define<IAccountLookup>("CurrentBalanceForeign", (lookup, arguments) => Record.Get<decimal>(lookup, "OpeningBalanceForeign"));

            // A business object is new until saving gives it an id.
            Record.Define<IBusinessObject>("IsNew", (businessObject, arguments) => businessObject.Id == 0);

            // Amounts hold their value in local currency.
            Record.Define<IAmount>("ValueInLocalCurrency", (amount, arguments) => amount.Value);

            PayrollDefinitions.Register();
            PayRunDefinitions.Register();
            AccountsDefinitions.Register();
            BankingDefinitions.Register();
            PurchasesDefinitions.Register();
            SalesDefinitions.Register();
            InventoryDefinitions.Register();
            BackupSyncDefinitions.Register();
        }

        private static IEnumerable<int> RoleIds(IUser user)
        {
            return Record.Get<IEnumerable<int>>(user, "RoleIds") ?? Enumerable.Empty<int>();
        }

        private static int AccountClass(IAccount account)
        {
            return AccountClass(account.Identifier);
        }

        private static int AccountClass(string identifier)
        {
            return string.IsNullOrEmpty(identifier) || !char.IsDigit(identifier[0]) ? 0 : identifier[0] - '0';
        }
    }
}
