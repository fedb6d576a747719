// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IApplyToSaleContainerService : IObjectContainerBusinessService<IApplyToSaleContainer>
    {
    }
}
