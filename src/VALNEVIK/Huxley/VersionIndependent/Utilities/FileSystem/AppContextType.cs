namespace VALNEVIK.Huxley.VersionIndependent.Utilities.FileSystem
{
    /// <summary>
    /// Whose folder is meant: the one of the program version that was started, or the one the
    /// current user keeps across versions.
    /// </summary>
    public enum AppContextType
    {
        ApplicationStartup,
        CurrentClient
    }
}
