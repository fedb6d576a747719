namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The company record of an open company file.
    /// </summary>
    public interface IUICompanyRecord
    {
    }
}
