// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintInvoicesContainer : IPrintInvoicesContainer
    {
        public IEnumerable<IPrintInvoicesSummary> PrintInvoicesSummaries { get; set; } = new List<IPrintInvoicesSummary>();
        public IEnumerable<IPrintInvoicesEmailSummary> EmailInvoicesSummaries { get; set; } = new List<IPrintInvoicesEmailSummary>();
    }
}
