namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Something with an Id.
    /// </summary>
    public interface IUIIdentifiable
    {
        int Id { get; }
    }
}
