namespace VALNEVIK.Huxley.UI.Framework.EventArgs
{
    /// <summary>
    /// Tells the screen that an operation finished, and whether it changed the entity.
    /// </summary>
    public class NotificationArgs : System.EventArgs
    {
        public bool EntityChanged { get; set; }
    }
}
