// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum AccountType
    {
        Asset,
        Header,
        ControlAccounts,
        None,
        Liability,
        Equity,
        Income,
        OtherIncome,
    }
}
