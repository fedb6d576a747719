// Business-layer stand-in.
using VALNEVIK.Huxley.API.MSuper;

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// The clearing house's status of one super batch payment.
    /// </summary>
    public interface IBatchPaymentStatusProjection
    {
        string BatchPaymentId { get; }
    
        BatchPaymentStatus Status { get; }
    }
}
