namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An amount whose value can be edited.
    /// </summary>
    public interface IUIMutableAmount : IUIAmount
    {
        new decimal Value { get; set; }
    }
}
