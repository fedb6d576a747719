// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Which purchases an export includes, by status.
    /// </summary>
    public enum ExportPurchaseRegisterType
    {
    }
}
