namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// How a transaction search finds bills.
    /// </summary>
    public enum BillSearchTypes
    {
        PurchaseOrderNumber,
        SupplierInvoiceNumber,
        AllBills,
    }
}
