// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public class InvoiceSummaryFilterDTO : IInvoiceSummaryFilter
    {
        public int? CardId { get; set; }
        public string InvoiceNumbersFrom { get; set; }
        public string InvoiceNumbersTo { get; set; }
        public InvoiceType InvoiceType { get; set; }
        public DateTime? SalesDatedFrom { get; set; }
        public DateTime? SalesDatedTo { get; set; }
        public SaleStatus SaleStatus { get; set; }
        public SaleType SaleType { get; set; }
        public bool UnprintedOrUnsentOnly { get; set; }
        public int? PropertyValue { get; set; }
        public bool IsSaleTypeBlank { get; set; }
    }
}
