/*
 * Declares a library item that reports whether it is an online file. Also defines enumerations for
 * item kind, the selected library, and the action requested on an online library result.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    public interface IUILibraryItem
    {
        bool IsOnlineFile { get; }
    }

    public enum LibraryItemType
    {
        File,
        Folder,
        Server
    }

    public enum SelectedLibrary
    {
        MyComputer,
        MyNetwork,
        Online
    }

    public enum UILibraryBrowserResultOnlineAction
    {
        Create,
        Open,
        Upload
    }
}
