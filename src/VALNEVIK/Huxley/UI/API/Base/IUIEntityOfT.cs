namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A wrapper around one business record that has an Id.
    /// </summary>
    public interface IUIEntity<TBusObj> : IUIEntity, IUIObject<TBusObj>
    {
    }
}
