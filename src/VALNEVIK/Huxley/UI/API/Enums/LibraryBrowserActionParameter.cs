namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Why the library browser was opened.
    /// </summary>
    public enum LibraryBrowserActionParameter
    {
        FileOpen,
        LaunchLibraryBrowser,
    }
}
