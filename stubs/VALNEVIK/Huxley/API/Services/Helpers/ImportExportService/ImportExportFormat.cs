// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// How the fields of an import or export file are separated.
    /// </summary>
    public enum ImportExportFormat
    {
        Csv,
        TabDelimited,
    }
}
