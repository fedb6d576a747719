// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IHistoricalPurchaseContainerService : IObjectContainerBusinessService<IHistoricalPurchaseContainer>
    {
        ICompositeObject<IHistoricalPurchaseContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
    }
}
