// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ITimeBillingInvoiceContainer : IObjectContainer
    {
        int CustomerId { get; }

        IEnumerable<IActivitySlipSummary> ActivitySlipSummaries { get; }
    }
}
