// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ISalesNumberingContainerService : IObjectContainerBusinessService<ISalesNumberingContainer>
    {
    }
}
