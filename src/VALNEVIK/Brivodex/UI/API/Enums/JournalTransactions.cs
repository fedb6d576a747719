namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// The journals a transaction search can be limited to.
    /// </summary>
    public enum JournalTransactions
    {
        General,
        Payroll,
        Purchase,
        Receipt,
        Sale,
        Spend,
    }
}
