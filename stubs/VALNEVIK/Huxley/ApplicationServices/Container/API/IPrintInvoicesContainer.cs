// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPrintInvoicesContainer : IObjectContainer
    {
        IEnumerable<IPrintInvoicesSummary> PrintInvoicesSummaries { get; }
        IEnumerable<IPrintInvoicesEmailSummary> EmailInvoicesSummaries { get; }
    }
}
