// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IReceiveRefundEventService : IServiceBase
    {
        IReceiveRefundForPurchaseEventLine GetNewEventLine();
    }
}
