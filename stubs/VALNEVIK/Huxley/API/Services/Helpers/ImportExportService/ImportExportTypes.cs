// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// What an import or export file holds.
    /// </summary>
    public enum ImportExportTypes
    {
        Card,
        PurchaseInvoice,
        SalesInvoice,
    }
}
