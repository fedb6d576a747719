// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISaleEventTemplate : IBaseTransferEventTemplate
    {
        string Address { get; set; }
    }
}
