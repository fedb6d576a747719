// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPrintReceiptContainer : IObjectContainer
    {
        IEnumerable<IPrintReceiptsSummary> PrintReceiptsSummaries { get; }
        IEnumerable<IPrintReceiptsEmailSummary> EmailReceiptsSummaries { get; }
    }
}
