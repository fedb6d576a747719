// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SaleOrderContainer : SaleContainer, ISaleOrderContainer
    {
        public ISaleOrder SaleOrder { get; set; }
        public IPaymentMethod PaymentMethod { get; set; }
    }
}
