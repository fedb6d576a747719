namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A facade that can tell whether it still holds only its default values (e.g. an empty line).
    /// </summary>
    public interface IUIObjectInDefaultState
    {
    }
}
