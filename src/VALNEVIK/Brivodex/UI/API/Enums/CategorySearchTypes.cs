namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// Which categories a transaction search covers.
    /// </summary>
    public enum CategorySearchTypes
    {
        SingleCategory,
        AllCategories,
    }
}
