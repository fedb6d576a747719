// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IIdentifierContainerService : IObjectContainerBusinessService<IIdentifierContainer>
    {
        ICompositeObject<IIdentifierContainer> GetIdentifierContainerObject();
    }
}
