// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService.ExportField
{
    /// <summary>
    /// A field an export writes.
    /// </summary>
    public interface IExportField
    {
    }
}
