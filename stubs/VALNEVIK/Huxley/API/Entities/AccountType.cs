// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum AccountType
    {
        Header,
        ControlAccounts,
        None,
        Asset,
        Liability,
        Equity,
        Income,
        OtherIncome,
    }
}
