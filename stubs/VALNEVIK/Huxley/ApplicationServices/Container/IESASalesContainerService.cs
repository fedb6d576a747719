// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IESASalesContainerService : IObjectContainerBusinessService<IESASalesContainer>
    {
        ICompositeObject<IESASalesContainer> GetEsaPurchaseContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions);

        ICompositeObject<IESASalesContainer> GetEsaSalesContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions);
    }
}
