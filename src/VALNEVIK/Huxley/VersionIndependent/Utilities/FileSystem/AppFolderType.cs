namespace VALNEVIK.Huxley.VersionIndependent.Utilities.FileSystem
{
    /// <summary>
    /// The kinds of folder the program keeps its own files in.
    /// </summary>
    public enum AppFolderType
    {
        Data,
        Log,
        Layout,
        UserAppData
    }
}
