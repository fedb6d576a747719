// Business-layer stand-in.
namespace VALNEVIK.Huxley.ApplicationServices.Banking.Helpers
{
    public enum BankRegisterType
    {
        Sale,
        Purchase,
        SpendMoney,
        ReceiveMoney,
    }
}
