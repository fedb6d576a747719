// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SpendMoneyContainer : ISpendMoneyContainer
    {
        public ICashPaymentEvent CashPaymentEvent { get; set; }
    }
}
