/*
 * Extends the base payment detail with bank and undeposited-funds account names and a settable
 * switch for each.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEnterSalePaidToday : IUIBasePaymentDetail
    {
        string BankAccountName { get; }

        string UndepositedFundBankAccount { get; }

        bool IsBankAccount { get; set; }

        bool IsUndepositedFund { get; set; }
    }
}
