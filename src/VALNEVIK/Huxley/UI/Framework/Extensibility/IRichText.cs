namespace VALNEVIK.Huxley.UI.Framework.Extensibility
{
    /// <summary>
    /// A piece of formatted message text.
    /// </summary>
    public interface IRichText
    {
    }
}
