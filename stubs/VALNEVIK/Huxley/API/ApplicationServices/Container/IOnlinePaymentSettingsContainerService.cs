// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IOnlinePaymentSettingsContainerService : IServiceBase
    {
        IOnlinePaymentSettingsContainer GetOnlinePaymentSettingsContainer();
    }
}
