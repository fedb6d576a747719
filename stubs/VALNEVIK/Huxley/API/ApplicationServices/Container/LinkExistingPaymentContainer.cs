// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class LinkExistingPaymentContainer : ILinkExistingPaymentContainer
    {
        public IEnumerable<ICashPaymentEvent> PaymentEvents { get; set; }
    }
}
