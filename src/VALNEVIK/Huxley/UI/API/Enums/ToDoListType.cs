namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The to-do list tab shown.
    /// </summary>
    public enum ToDoListType
    {
        Banking,
        SalesTime,
        Purchases,
        Inventory,
        CardFile
    }
}
