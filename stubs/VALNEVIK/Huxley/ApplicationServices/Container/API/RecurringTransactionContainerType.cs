// Business-layer stand-in.

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The kind of transaction a recurring schedule records.
    /// </summary>
    public enum RecurringTransactionContainerType
    {
        CashPaymentEvent,
        CashReceiptEvent,
        GeneralAccountingEvent,
        PurchaseBill,
        PurchaseOrder,
        PurchaseQuote,
        SaleEvent,
        SaleOrder,
        SaleQuote,
        TransferMoney,
    }
}
