// Business-layer stand-in.
namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The list of the to-do list a container holds or a save works on.
    /// </summary>
    public enum ToDoContainerType
    {
        RecurringTransactions,
        RecurringSales,
        ContactsAlert,
    }
}
