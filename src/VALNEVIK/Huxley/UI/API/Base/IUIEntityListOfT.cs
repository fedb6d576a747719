namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A list of wrappers around records of one type that have an Id.
    /// </summary>
    public interface IUIEntityList<UIEnt, T> : IUIEntityList, IUIObjectList<UIEnt, T>
    {
    }
}
