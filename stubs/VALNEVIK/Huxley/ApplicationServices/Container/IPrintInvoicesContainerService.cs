// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPrintInvoicesContainerService : IObjectContainerBusinessService<IPrintInvoicesContainer>
    {
        ICompositeObject<IPrintInvoicesContainer> GetPrintInvoicesBothContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IInvoiceSummaryFilter printFilter, IInvoiceSummaryFilter emailFilter);
    }
}
