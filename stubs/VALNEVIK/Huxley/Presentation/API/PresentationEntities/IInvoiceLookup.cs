// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IInvoiceLookup : ILookupKey
    {
        int CardId { get; }
        string InvoiceNumber { get; }
        string CustomerPO { get; }
        string CustomerName { get; }
        decimal InvoiceTotal { get; }
        decimal BalanceDue { get; }
        bool IsOrder { get; }
    }
}
