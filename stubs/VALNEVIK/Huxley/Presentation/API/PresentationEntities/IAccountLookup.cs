// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IAccountLookup : ILookupKey
    {
        string Identifier { get; }

        AccountType AccountType { get; }

        string AccountName { get; }

        SubAccountType SubType { get; }

        bool IsCredit { get; }

        bool IsProfitAndLossAccount { get; }

        bool IsBalanceSheetAccount { get; }

        bool IsHeader { get; }

        bool IsPaymentAccount { get; }

        bool IsBankingAccount { get; }

        bool IsVisible { get; }

        int? ForeignCurrencyId { get; }

        bool IsSystem { get; }

        bool IsImmutable { get; }

        bool IsPostable { get; }

        decimal CurrentBalance { get; }

        decimal CurrentBalanceForeign { get; }

        decimal OpeningBalance { get; }
    }
}
