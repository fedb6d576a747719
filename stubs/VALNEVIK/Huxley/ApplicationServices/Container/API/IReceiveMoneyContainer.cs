// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IReceiveMoneyContainer : IObjectContainer
    {
        IEnumerable<IPaymentMethod> AllPaymentMethods { get; }
        IPaymentDetails PaymentDetails { get; }
        ICashReceiptEvent CashReceiptEvent { get; set; }
    }
}
