namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// The journals a transaction search can be limited to.
    /// </summary>
    public enum JournalTransactions
    {
        Accounts,
        Banking,
        General,
        Inventory,
        Payroll,
        Purchase,
        Purchases,
        Receipt,
        Sale,
        Sales,
        Spend,
    }
}
