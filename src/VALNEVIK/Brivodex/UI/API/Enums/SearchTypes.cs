namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// What a transaction search looks through.
    /// </summary>
    public enum SearchTypes
    {
        Accounts,
    }
}
