// Business-layer stand-in.

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPrintSuperannuationChoiceFormContainerService : IObjectContainerBusinessService<IPrintSuperannuationChoiceFormContainer>
    {
    }
}
