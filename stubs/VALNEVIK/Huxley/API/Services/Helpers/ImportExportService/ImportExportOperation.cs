// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Whether a file is imported or exported.
    /// </summary>
    public enum ImportExportOperation
    {
    }
}
