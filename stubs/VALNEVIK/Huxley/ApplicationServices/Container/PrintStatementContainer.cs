// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintStatementContainer : IPrintStatementContainer
    {
        public IEnumerable<IPrintStatementsSummary> PrintStatementsSummaries { get; set; } = new List<IPrintStatementsSummary>();
        public IEnumerable<IPrintStatementsEmailSummary> EmailStatementsSummaries { get; set; } = new List<IPrintStatementsEmailSummary>();
    }
}
