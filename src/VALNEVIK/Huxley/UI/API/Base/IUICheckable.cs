namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A list row that can be ticked.
    /// </summary>
    public interface IUICheckable
    {
        bool Checked { get; set; }
    }
}
