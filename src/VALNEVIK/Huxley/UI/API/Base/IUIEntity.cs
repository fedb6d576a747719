namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A wrapper around a business record that has an Id.
    /// </summary>
    public interface IUIEntity : IUIObject
    {
        int Id { get; }
    }
}
