// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Which invoices to print or e-mail: customer, number and date ranges, status, layout, and
    /// whether only those not printed or sent yet.
    /// </summary>
    public interface IInvoiceSummaryFilter
    {
        int? CardId { get; }
        string InvoiceNumbersFrom { get; }
        string InvoiceNumbersTo { get; }
        InvoiceType InvoiceType { get; }
        DateTime? SalesDatedFrom { get; }
        DateTime? SalesDatedTo { get; }
        SaleStatus SaleStatus { get; }
        SaleType SaleType { get; }
        bool UnprintedOrUnsentOnly { get; }
        int? PropertyValue { get; }
        bool IsSaleTypeBlank { get; }
    }
}
