namespace VALNEVIK.Huxley.Utilities.General
{
    /// <summary>
    /// Base of the program's own event arguments.
    /// </summary>
    public class EventArgs : System.EventArgs
    {
    }
}
