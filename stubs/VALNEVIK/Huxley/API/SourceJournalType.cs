// Business-layer stand-in.
namespace VALNEVIK.Huxley.API
{
    public enum SourceJournalType
    {
        Cash,
        CashDisbursement,
        CashExpense,
        CashReceipt,
        Cashbook,
        General,
        Inventory,
        InvoiceJournal,
        PurchaseJournal,
        Purchases,
        SaleJournal,
        Sales,
    }
}
