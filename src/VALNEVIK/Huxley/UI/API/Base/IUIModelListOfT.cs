namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A bindable list of wrappers around records of one type.
    /// </summary>
    public interface IUIModelList<UIObj, IBusObj> : IUIModelList
    {
    }
}
