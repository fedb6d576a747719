// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
namespace VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces
{
    public interface IRecurringTransactionsContainerService : IObjectContainerService<IRecurringTransactionsContainer>
    {
    }
}
