// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// What importing one record of a file gave.
    /// </summary>
    public interface IImportResult
    {
    }
}
