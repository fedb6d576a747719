namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The journal whose entries the activity list shows.
    /// </summary>
    public enum JournalTransactions
    {
        Accounts,
        Banking,
        Sales,
        Payroll,
        Inventory,
        Purchases
    }
}
