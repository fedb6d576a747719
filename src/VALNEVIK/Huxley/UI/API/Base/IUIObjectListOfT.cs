namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A list of wrappers around records of one type.
    /// </summary>
    public interface IUIObjectList<UIObj, IBusObj> : IUIObjectList, IUIModelList<UIObj, IBusObj>
    {
    }
}
