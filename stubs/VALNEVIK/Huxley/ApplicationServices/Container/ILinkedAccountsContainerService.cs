// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ILinkedAccountsContainerService : IObjectContainerBusinessService<ILinkedAccountsContainer>
    {
        ICompositeObject<ILinkedAccountsContainer> GetLinkedAccountContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions);
    }
}
