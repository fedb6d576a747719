// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPrintPurchasesContainerService : IObjectContainerBusinessService<IPrintPurchasesContainer>
    {
        ICompositeObject<IPrintPurchasesContainer> GetPrintPurchasesContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseSummaryFilter printFilter, IPurchaseSummaryFilter emailFilter);
    }
}
