// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.MSuper;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// The super batch payments the manage payments screen lists, or asks the status of.
    /// </summary>
    public interface IManagePaymentsContainer : IObjectContainer
    {
        IList<IBatchPaymentProjection> BatchPayments { get; set; }
    }
}
