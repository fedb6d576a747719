// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Sale layout and document together, as offered on the print invoices screen.
    /// </summary>
    public enum SalesTypesDetailed
    {
        DirectInvoice,
        POSInvoice,
        OnlineInvoice,
        BulkInvoice,
        DirectQuote,
        POSQuote,
        OnlineQuote,
        DirectRepeating,
        POSRepeating,
        OnlineRepeating,
        DirectPicking,
        OnlinePicking,
        POSPicking,
        DirectLabels,
        OnlineLabels,
        POSLabels,
        BulkLabels,
    }
}
