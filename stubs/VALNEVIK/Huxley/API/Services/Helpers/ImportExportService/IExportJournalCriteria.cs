// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// An export of journal entries between two dates from a journal.
    /// </summary>
    public interface IExportJournalCriteria : IExportCriteria
    {
        DateTime? FromDate { get; set; }

        DateTime? ToDate { get; set; }

        SourceJournal SourceJournal { get; set; }

        DisbursementJournalType DisbursementJournalType { get; set; }

        ReceiptJournalType ReceiptJournalType { get; set; }
    }
}
