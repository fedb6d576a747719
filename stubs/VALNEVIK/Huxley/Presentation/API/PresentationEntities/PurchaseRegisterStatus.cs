// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public enum PurchaseRegisterStatus
    {
        Active,
        Closed,
        ClosedOrShipped,
        CreditDocument,
        DebitOrOverPaid,
        IsPaid,
        NotPaid,
        Open,
        PURCHASE,
        Paid,
        PartPaid,
        PartiallyPaid,
    }
}
