namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// Which transactions around the year end a search includes.
    /// </summary>
    public enum FindTransactionYearEndType
    {
        All,
    }
}
