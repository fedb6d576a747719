// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IBalancesSupplierContainerService : IObjectContainerBusinessService<IBalancesSupplierContainer>
    {
        ICompositeObject<IBalancesSupplierContainer> GetBalancesSupplierContainer(IEnumerable<IObjectSetVersion> objectSetVersions);
    }
}
