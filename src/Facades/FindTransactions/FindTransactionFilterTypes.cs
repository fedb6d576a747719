/*
 * Enumerations of the filter modes for transaction search: simple or advanced search, and for
 * cards, accounts, bills, invoices, items, jobs, categories and payroll categories, whether every
 * record is included or the search is narrowed.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.FindTransactions
{
    public enum SearchTypes
    {
        Simple,
        Advanced
    }

    public enum CardSearchTypes
    {
        /// <summary>
        /// Besides the all and single options, the card filter offers four card kinds.
        /// </summary>
        AllCards,
        SingleCard,
        Customer,
        Employee,
        Supplier,
        Personal
    }

    public enum AccountSearchTypes
    {
        AllAccounts,
        SingleAccount
    }

    public enum BillSearchTypes
    {
        /// <summary>
        /// Bills and invoices are either unfiltered or narrowed by one of two reference numbers.
        /// </summary>
        AllBills,
        PurchaseOrderNumber,
        SupplierInvoiceNumber
    }

    public enum InvoiceSearchTypes
    {
        AllInvoices,
        InvoiceNumber,
        CustomerPurchaseOrderNumber
    }

    public enum ItemSearchTypes
    {
        AllItems,
        SingleItem
    }

    public enum JobSearchTypes
    {
        AllJobs,
        SingleJob
    }

    public enum CategorySearchTypes
    {
        AllCategorys,
        SingleCategory
    }

    public enum PayrollCategorySearchTypes
    {
        AllPayrollCategorys,
        SinglePayrollCategory
    }
}
