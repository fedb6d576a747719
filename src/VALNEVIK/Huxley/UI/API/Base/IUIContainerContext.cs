namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A context that loads one container of records for its screen.
    /// </summary>
    public interface IUIContainerContext<TContainerType> : IUIContext
    {
        TContainerType GetContainerObject();

        void ResetContainer();
    }
}
