namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    /// <summary>
    /// The publisher the UI model shares between its contexts.
    /// </summary>
    public class EventPublisher : IEventPublisher
    {
    }
}
