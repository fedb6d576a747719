// Business-layer stand-in.
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPrintingChequesContainerService : IObjectContainerBusinessService<IPrintingChequesContainer>
    {
        ICompositeObject<IPrintingChequesContainer> GetPrintingChequeSummaries(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, string chequeFromId, string chequeToId, ChequeTypeFilter chequeTypeFilter, DateTime? fromDate, DateTime? toDate, bool selectUnprintedOnly);
    }
}
