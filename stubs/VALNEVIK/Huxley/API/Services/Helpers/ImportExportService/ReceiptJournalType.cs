// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Which receipts a journal export includes.
    /// </summary>
    public enum ReceiptJournalType
    {
    }
}
