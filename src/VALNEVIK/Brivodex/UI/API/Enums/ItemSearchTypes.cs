namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// Which items a transaction search covers.
    /// </summary>
    public enum ItemSearchTypes
    {
        SingleItem,
        AllItems,
    }
}
