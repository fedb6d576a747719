// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of the accounts records.
    /// </summary>
    public static class AccountsDefinitions
    {
        public static void Register()
        {
            // An account's current balance is its opening balance plus the movement the recorded
            // journal entries posted to it (stored on the account when an entry is saved).
            Record.Define<IAccountLookup>("CurrentBalance", (lookup, arguments) => lookup.OpeningBalance + Record.Get<decimal>(lookup, "Movement"));

            // An account summary row reads the account's own values under the summary's names.
            Record.Define<IAccountsSummary>("IsHeaderAccount", (summary, arguments) => Record.Get<bool>(summary, nameof(IAccount.IsHeader)));
            Record.Define<IAccountsSummary>("AcctType", (summary, arguments) => Record.Get<AccountType>(summary, nameof(IAccount.AccountType)));
            Record.Define<IAccountsSummary>("IsInactiveAccount", (summary, arguments) => !Record.Get<bool>(summary, nameof(IAccount.IsVisible)));

            // A register row's amounts are its own.
            Record.Define<IAccountRegister>("Register", (register, arguments) => register);

            // A tax code is consolidated when it groups other codes.
            Record.Define<ITaxCodeLookup>("IsConsolidated", (taxCode, arguments) => taxCode.CodeType == TaxCodeType.Consolidated);
            Record.Define<ITaxCodeSummary>("IsConsolidated", (taxCode, arguments) => Record.Get<TaxCodeType>(taxCode, "CodeType") == TaxCodeType.Consolidated);
            Record.Define<ITaxCodeSummary>("CodeType", (taxCode, arguments) => (short)Record.Get<TaxCodeType>(taxCode, "CodeType"));
        }
    }
}
