namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A wrapper around one business record.
    /// </summary>
    public interface IUIObject<TBusObj> : IUIObject
    {
        TBusObj BusinessObject { get; }

        void InjectBusinessObject(TBusObj businessObject);
    }
}
