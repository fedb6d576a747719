namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A container context for one business record, loaded by id or new.
    /// </summary>
    public interface IUIContainerBusinessContext<TContainerType> : IUIContainerProcessContext<TContainerType>
    {
        TContainerType GetContainerObject(int id);

        TContainerType GetNewContainerObject();
    }
}
