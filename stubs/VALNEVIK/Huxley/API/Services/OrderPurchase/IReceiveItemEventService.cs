// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.OrderPurchase
{
    public interface IReceiveItemEventService : IServiceBase
    {
        IReceiveItemEventLine GetNewLine();
    }
}
