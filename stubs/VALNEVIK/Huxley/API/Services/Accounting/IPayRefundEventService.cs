// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IPayRefundEventService : IService
    {
        IBaseTransferEvent GetItemById(int id);
    }
}
