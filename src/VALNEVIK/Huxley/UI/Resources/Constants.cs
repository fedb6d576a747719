namespace VALNEVIK.Huxley.UI.Resources
{
    /// <summary>
    /// Fixed texts the UI model uses that are not shown to the user.
    /// </summary>
    public static class Constants
    {
        public const string CompanyFile_LocalCache_FileName = "CompanyFileCache";

        public const string Welcome_SampleFileName = "Sample company";
    }
}
