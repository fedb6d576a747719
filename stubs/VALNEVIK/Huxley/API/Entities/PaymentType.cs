// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum PaymentType
    {
        Bank,
        BankTransfer,
        Card,
        Cheque,
        CreditCard,
        OnlineBankPayment
    }
}
