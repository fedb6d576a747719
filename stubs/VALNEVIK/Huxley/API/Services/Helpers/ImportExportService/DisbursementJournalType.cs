// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Which disbursements a journal export includes.
    /// </summary>
    public enum DisbursementJournalType
    {
    }
}
