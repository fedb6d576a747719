/*
 * A browser result with no server name and no extra data.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    public class UILibraryBrowserResultPreviousVersion : UILibraryBrowserResult
    {
        public UILibraryBrowserResultPreviousVersion()
            : base(null)
        {
        }
    }
}
