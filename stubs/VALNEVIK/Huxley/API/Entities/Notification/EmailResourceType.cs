// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Notification
{
    /// <summary>
    /// The kind of record an e-mail was sent for.
    /// </summary>
    public enum EmailResourceType
    {
        Activity,
        Alert,
        SaleInvoice,
        SaleQuote,
        SaleOrder,
        PurchaseInvoice,
        PurchaseQuote,
        PurchaseOrder,
        MultipleActivity,
        PaySlip,
        RemittanceAdvice,
        Receipt,
    }
}
