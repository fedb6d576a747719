namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    /// <summary>
    /// A currency wrapper that shows amounts in its own currency format.
    /// </summary>
    public interface IUICurrencyWithFormat
    {
    }
}
