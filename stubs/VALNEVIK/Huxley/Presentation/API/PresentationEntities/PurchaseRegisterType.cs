// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public enum PurchaseRegisterType
    {
        Bill,
        CashPurchase,
        Debit,
        Invoice,
        Order,
        OrderItem,
        Purchase,
        Quote,
        Service,
    }
}
