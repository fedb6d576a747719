// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// The program version an import file was written by.
    /// </summary>
    public enum ImportFileVersion
    {
    }
}
