// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintPurchasesContainer : IPrintPurchasesContainer
    {
        public IEnumerable<IPrintPurchasesSummary> PrintPurchasesSummaries { get; set; }
        public IEnumerable<IPrintPurchasesEmailSummary> EmailPurchasesSummaries { get; set; }
    }
}
