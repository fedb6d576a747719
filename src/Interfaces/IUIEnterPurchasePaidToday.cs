/*
 * Declares whether a purchase paid today uses a bank account and whether it is paid
 * electronically.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEnterPurchasePaidToday
    {
        bool IsBankAccount { get; set; }
        bool IsElectronicPayment { get; set; }
    }
}
