// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// The kind of transaction a recurring template makes.
    /// </summary>
    public enum TemplateType
    {
        Bill,
        Invoice,
        JournalEntry,
        PurchaseOrder,
        PurchaseQuote,
        ReceiveMoney,
        SalesOrder,
        SalesQuote,
        SpendMoney,
        TransferMoney,
    }
}
