// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum SubAccountType
    {
        Other,
        AccountsPayable,
        AccountsReceivable,
        Bank,
        CreditCard,
        PayrollTaxPayable
    }
}
