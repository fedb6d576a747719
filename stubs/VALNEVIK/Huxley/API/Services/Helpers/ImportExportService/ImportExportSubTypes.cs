// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Which records of their kind an import or export file holds.
    /// </summary>
    public enum ImportExportSubTypes
    {
        Account,
        Customer,
        CustomerSupplier,
        GeneralJournal,
        Purchase,
        RecurringPurchase,
        RecurringSales,
        Sales,
        Supplier,
    }
}
