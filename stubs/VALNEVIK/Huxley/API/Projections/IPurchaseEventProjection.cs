// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// A purchase as an in-tray document is matched against it.
    /// </summary>
    public interface IPurchaseEventProjection
    {
        int Id { get; }

        DateTime DateOccurred { get; }

        Guid? EventUid { get; }

        string EventId { get; }

        string CustomerPurchaseOrderIdentifier { get; }

        string SupplierName { get; }

        decimal Amount { get; }

        decimal? BalanceDue { get; }

        PurchaseRegisterStatus Status { get; }

        Guid? LifecycleUid { get; }
    }
}
