// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IBalancesCustomerContainerService : IObjectContainerBusinessService<IBalancesCustomerContainer>
    {
        ICompositeObject<IBalancesCustomerContainer> GetBalancesCustomerContainer(IEnumerable<IObjectSetVersion> objectSetVersions);

        ICompositeObject<IBalancesCustomerContainer> GetBalancesCustomerAllInvoices(IEnumerable<IObjectSetVersion> objectSetVersions);
    }
}
