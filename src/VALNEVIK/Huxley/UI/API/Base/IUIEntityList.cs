namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A list of wrappers around records that have an Id.
    /// </summary>
    public interface IUIEntityList : IUIObjectList
    {
    }
}
