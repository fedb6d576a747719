// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IIntCashReceiptEventService : IService
    {
        IPaymentDetails GetNewPaymentDetails();
    }
}
