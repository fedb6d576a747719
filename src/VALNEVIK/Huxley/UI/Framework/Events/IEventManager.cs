namespace VALNEVIK.Huxley.UI.Framework.Events
{
    /// <summary>
    /// Passes the program's own events between screens.
    /// </summary>
    public interface IEventManager
    {
    }
}
