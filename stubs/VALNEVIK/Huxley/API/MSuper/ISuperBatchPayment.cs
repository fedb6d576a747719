// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.MSuper
{
    /// <summary>
    /// A super payment sent as one batch through the clearing house: its amount, status and whether
    /// it was authorised.
    /// </summary>
    public interface ISuperBatchPayment
    {
        string BatchPaymentId { get; set; }
        int BusinessEventId { get; set; }
        decimal Amount { get; set; }
        bool IsAuthorised { get; set; }
        BatchPaymentStatus Status { get; set; }
    }
}
