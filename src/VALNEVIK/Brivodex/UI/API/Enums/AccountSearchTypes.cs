namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// Which accounts a transaction search covers.
    /// </summary>
    public enum AccountSearchTypes
    {
        SingleAccount,
        AllAccounts,
    }
}
