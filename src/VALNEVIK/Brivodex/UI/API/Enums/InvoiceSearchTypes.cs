namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// How a transaction search finds invoices.
    /// </summary>
    public enum InvoiceSearchTypes
    {
        InvoiceNumber,
        CustomerPurchaseOrderNumber,
        AllInvoices,
    }
}
