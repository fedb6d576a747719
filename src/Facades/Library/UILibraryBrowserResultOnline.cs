/*
 * A browser result with no server name that carries the chosen online action.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    public class UILibraryBrowserResultOnline : UILibraryBrowserResult
    {
        public UILibraryBrowserResultOnline(UILibraryBrowserResultOnlineAction action)
            : base(null)
        {
            Action = action;
        }

        public UILibraryBrowserResultOnlineAction Action { get; private set; }
    }
}
