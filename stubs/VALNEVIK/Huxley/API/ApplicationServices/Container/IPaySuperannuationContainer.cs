// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.MSuper;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// A super payment: the event, the super owed on recorded pays in its date range not yet paid,
    /// those it pays, and the batch it is sent in.
    /// </summary>
    public interface IPaySuperannuationContainer : IObjectContainer
    {
        IPaySuperannuationEvent PaySuperannuationEvent { get; set; }
        IList<IPaySuperannuationEventLine> Liabilities { get; set; }
        IList<IPaySuperannuationEventLine> ToPay { get; set; }
        ISuperBatchPayment BatchPayment { get; set; }
    }
}
