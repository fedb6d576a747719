// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A payment received from a customer.
    /// </summary>
    public interface IReceivePaymentEvent : IBaseTransferEvent
    {
        bool IsNew { get; }
    }
}
