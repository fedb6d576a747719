// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.SalesAU
{
    public class ReceiveMoneyContainer : IReceiveMoneyContainer
    {
        public IEnumerable<IPaymentMethod> AllPaymentMethods { get; set; }
        public IPaymentDetails PaymentDetails { get; set; }
        public ICashReceiptEvent CashReceiptEvent { get; set; }
    }
}
