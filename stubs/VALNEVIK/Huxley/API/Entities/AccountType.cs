// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum AccountType
    {
        Header,
        ControlAccounts,
        Asset,
        None,
        Liability,
        Equity,
        Income,
        OtherIncome,
    }
}
