// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPurchaseEventTemplate : IBaseTransferEventTemplate
    {
    }
}
