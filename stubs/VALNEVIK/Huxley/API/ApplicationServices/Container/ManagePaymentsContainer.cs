// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.MSuper;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class ManagePaymentsContainer : IManagePaymentsContainer
    {
        public IList<IBatchPaymentProjection> BatchPayments { get; set; } = new List<IBatchPaymentProjection>();
    }
}
