// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPrintStatementContainer : IObjectContainer
    {
        IEnumerable<IPrintStatementsSummary> PrintStatementsSummaries { get; }
        IEnumerable<IPrintStatementsEmailSummary> EmailStatementsSummaries { get; }
    }
}
