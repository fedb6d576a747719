namespace VALNEVIK.Huxley.UI.API.Utilities
{
    /// <summary>
    /// The hover help shown for an entry of a list.
    /// </summary>
    public class HoverHelpEntry
    {
    }
}
