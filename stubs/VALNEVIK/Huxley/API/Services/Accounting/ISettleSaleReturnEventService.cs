// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface ISettleSaleReturnEventService : IServiceBase
    {
    }
}
