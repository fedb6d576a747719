namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    /// <summary>
    /// The company's local currency as the local currency wrapper holds it.
    /// </summary>
    public interface ILocalCurrency
    {
    }
}
