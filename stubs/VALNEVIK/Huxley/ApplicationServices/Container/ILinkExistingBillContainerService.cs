// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ILinkExistingBillContainerService : IObjectContainerBusinessService<ILinkExistingBillContainer>
    {
        ICompositeObject<ILinkExistingBillContainer> GetPurchaseEvents(IEnumerable<IObjectSetVersion> objectSetVersions, IGetPurchaseEventsFilter filter);
        bool LinkDocument(ILinkedDocument document);
    }
}
