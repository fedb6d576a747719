// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// The classification of an account; a number's first digit is its type's value (1-1110 is
    /// an asset).
    /// </summary>
    public enum AccountType
    {
        None = 0,
        Asset = 1,
        Liability = 2,
        Equity = 3,
        Income = 4,
        CostOfSales = 5,
        Expense = 6,
        OtherIncome = 8,
        Header = 10,
        ControlAccounts = 11,
    }
}
