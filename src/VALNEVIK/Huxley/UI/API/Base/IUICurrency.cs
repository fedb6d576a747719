namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A currency as shown on screen.
    /// </summary>
    public interface IUICurrency : IUIEntity
    {
    }
}
