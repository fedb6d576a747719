// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Which customers get a statement, and of which period.
    /// </summary>
    public interface IStatementSummaryFilter
    {
        int? CardId { get; }
        int? CustomListValue1 { get; }
        int? CustomListValue2 { get; }
        int? CustomListValue3 { get; }
        DateTime FromDate { get; }
        DateTime ToDate { get; }
        string Identifiers { get; }
        bool IncludeCustomersWith0Balances { get; }
        bool OnlyIncludeInvoicesToStatementDate { get; }
        int? CurrentFilterType { get; }
        bool IsBlankType { get; }
    }
}
