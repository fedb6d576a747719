namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A grid row that says which of its columns can take the focus.
    /// </summary>
    public interface ICanFocus
    {
    }
}
