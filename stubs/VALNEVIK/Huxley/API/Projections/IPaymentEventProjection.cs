// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// A payment as an in-tray document is matched against it.
    /// </summary>
    public interface IPaymentEventProjection
    {
        int Id { get; }
        
        DateTime DateOccurred { get; }
        
        string EventUid { get; }
        
        string SupplierName { get; }
        
        string PaidFromAccount { get; }
        
        decimal Amount { get; }
        
        Guid? LifecycleUid { get; }
    }
}
