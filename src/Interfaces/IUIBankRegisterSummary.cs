/*
 * Declares one summary row of a bank register: nullable withdrawal, deposit and balance, with text
 * for amounts, account, payee, source and event id. It also has a split-account flag and a
 * settable attachment flag.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIBankRegisterSummary
    {
        decimal? Withdrawal { get; }

        decimal? Deposit { get; }

        decimal? Balance { get; }

        bool IsSplitAccount { get; }

        string WithdrawalAmount { get; }

        string DepositAmount { get; }

        string AccountText { get; }

        string PayeeText { get; }

        string Source { get; }

        string EventId { get; }

        bool HasAttachment { get; set; }
    }
}
