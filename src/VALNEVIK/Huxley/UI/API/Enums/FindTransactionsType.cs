namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The find transactions tab shown.
    /// </summary>
    public enum FindTransactionsType
    {
        Edit,
        Sales,
        Purchases,
        Payroll,
        Inventory,
        CardFile
    }
}
