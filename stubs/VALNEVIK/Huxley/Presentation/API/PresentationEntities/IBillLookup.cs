// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBillLookup : ILookupKey
    {
        decimal BalanceDue { get; }
        string BillNumber { get; }
        decimal BillTotal { get; }
        int CardId { get; }
        bool IsOrder { get; }
        string SupplierInvoice { get; }
        string SupplierName { get; }
    }
}
