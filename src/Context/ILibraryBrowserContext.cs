using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context of the library browser, which lists the company files of the libraries on hand.
    /// </summary>
    public interface ILibraryBrowserContext : IUIContext
    {
    }
}
