// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum SubAccountType
    {
        AccountsPayable,
        AccountsReceivable,
        Bank,
        CreditCard,
        PayrollTaxPayable
    }
}
