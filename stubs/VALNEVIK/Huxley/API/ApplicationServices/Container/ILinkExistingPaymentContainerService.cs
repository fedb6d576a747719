// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface ILinkExistingPaymentContainerService : IObjectContainerBusinessService<ILinkExistingPaymentContainer>
    {
        ICompositeObject<ILinkExistingPaymentContainer> GetPaymentEvents(IEnumerable<IObjectSetVersion> objectSetVersions, IGetPaymentEventsFilter filter);
        bool LinkDocument(ILinkedDocument document);
    }
}
