// Business-layer stand-in.
namespace AR.Common.Database
{
    /// <summary>
    /// Reads a company file's database files in a folder.
    /// </summary>
    public interface IDbFileWrapper
    {
        /// <summary>
        /// The extension of a company file, with its dot.
        /// </summary>
        string GetFileExtension();
    }
}
