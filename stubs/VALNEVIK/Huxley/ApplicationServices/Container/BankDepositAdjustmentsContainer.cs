// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BankDepositAdjustmentsContainer : IBankDepositAdjustmentsContainer
    {
        public IBankDepositAdjustments BankDepositAdjustments { get; set; }
    }
}
