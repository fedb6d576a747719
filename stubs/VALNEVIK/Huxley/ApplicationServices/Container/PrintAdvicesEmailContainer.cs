// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintAdvicesEmailContainer : IPrintAdvicesEmailContainer
    {
        public IList<IPrintAdvicesEmailSummary> EmailSummaries { get; set; } = new List<IPrintAdvicesEmailSummary>();
    
        public IList<IPrintAdvicesEmailSummary> PrintSummaries { get; set; } = new List<IPrintAdvicesEmailSummary>();
    }
}
