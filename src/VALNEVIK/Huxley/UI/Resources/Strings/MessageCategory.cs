namespace VALNEVIK.Huxley.UI.Resources.Strings
{
    /// <summary>
    /// Display texts of the message categories read by the UI model.
    /// </summary>
    public static class MessageCategory
    {
    }
}
