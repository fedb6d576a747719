// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Which sales an export includes, by status.
    /// </summary>
    public enum ExportSaleRegisterType
    {
    }
}
