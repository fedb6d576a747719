// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICashPaymentEventTemplate : IBaseTransferEventTemplate
    {
        string Address { get; set; }
    }
}
