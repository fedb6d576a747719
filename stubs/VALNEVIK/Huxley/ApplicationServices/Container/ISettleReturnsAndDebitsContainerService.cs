// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ISettleReturnsAndDebitsContainerService : IObjectContainerBusinessService<ISettleReturnsAndDebitsContainer>
    {
        ICompositeObject<ISettleReturnsAndDebitsContainer> GetNewCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int linkPurchaseId);

        ICompositeObject<ISettleReturnsAndDebitsContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
    }
}
