// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// What is known about an import file before it is imported.
    /// </summary>
    public class ImportMetadata
    {
    }
}
