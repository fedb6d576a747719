// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPrintStatementContainerService : IObjectContainerBusinessService<IPrintStatementContainer>
    {
        ICompositeObject<IPrintStatementContainer> GetPrintEmailStatement(IEnumerable<IObjectSetVersion> objectSetVersions, IStatementSummaryFilter printfilter, IStatementSummaryFilter emailfilter);

        bool UpdateEmailAddressOnCard(string emailAddress, int emailNumber, int cardId);
    }
}
