// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IIntCashPaymentEventService : IService
    {
        ICashPaymentEvent GetItemById(int id);
    }
}
