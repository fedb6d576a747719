// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Document printed for a sale.
    /// </summary>
    public enum InvoiceType
    {
        TaxInvoice,
        PickingSlip,
        ItemLabel,
    }
}
