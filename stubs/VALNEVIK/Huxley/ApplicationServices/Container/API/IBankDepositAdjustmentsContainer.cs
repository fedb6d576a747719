// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBankDepositAdjustmentsContainer : IObjectContainer
    {
        IBankDepositAdjustments BankDepositAdjustments { get; set; }
    }
}
