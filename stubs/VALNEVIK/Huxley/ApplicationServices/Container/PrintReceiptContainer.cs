// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintReceiptContainer : IPrintReceiptContainer
    {
        public IEnumerable<IPrintReceiptsSummary> PrintReceiptsSummaries { get; set; } = new List<IPrintReceiptsSummary>();
        public IEnumerable<IPrintReceiptsEmailSummary> EmailReceiptsSummaries { get; set; } = new List<IPrintReceiptsEmailSummary>();
    }
}
