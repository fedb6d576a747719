// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface ILinkExistingPaymentContainer : IObjectContainer
    {
        IEnumerable<ICashPaymentEvent> PaymentEvents { get; set; }
    }
}
