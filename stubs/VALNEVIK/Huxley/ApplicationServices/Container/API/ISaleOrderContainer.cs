// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ISaleOrderContainer : ISaleContainer
    {
        ISaleOrder SaleOrder { get; }
        IPaymentMethod PaymentMethod { get; }
    }
}
