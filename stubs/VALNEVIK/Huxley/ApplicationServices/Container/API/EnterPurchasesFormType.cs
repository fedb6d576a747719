// Business-layer stand-in.
namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public enum EnterPurchasesFormType
    {
        PurchaseQuote,
        PurchaseOrder,
        PurchaseBill,
        ReceiveItems,
    }
}
