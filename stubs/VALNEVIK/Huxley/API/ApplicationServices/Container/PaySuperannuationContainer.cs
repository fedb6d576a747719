// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.MSuper;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class PaySuperannuationContainer : IPaySuperannuationContainer
    {
        public IPaySuperannuationEvent PaySuperannuationEvent { get; set; }
        public IList<IPaySuperannuationEventLine> Liabilities { get; set; } = new List<IPaySuperannuationEventLine>();
        public IList<IPaySuperannuationEventLine> ToPay { get; set; } = new List<IPaySuperannuationEventLine>();
        public ISuperBatchPayment BatchPayment { get; set; }
    }
}
