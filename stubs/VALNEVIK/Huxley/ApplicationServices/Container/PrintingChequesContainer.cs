// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintingChequesContainer : IPrintingChequesContainer
    {
        public IEnumerable<IPrintingChequeSummary> PrintingChequeSummaries { get; set; }
    }
}
