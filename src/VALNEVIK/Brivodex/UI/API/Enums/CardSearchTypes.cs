namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// Which cards a transaction search covers.
    /// </summary>
    public enum CardSearchTypes
    {
        SingleCard,
        AllCards,
        Customer,
        Supplier,
        Employee,
        Personal,
    }
}
