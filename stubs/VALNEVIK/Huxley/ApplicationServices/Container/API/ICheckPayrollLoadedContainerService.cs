// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ICheckPayrollLoadedContainerService : IServiceBase
    {
        PayrollSetupStatus? CheckPayrollLoaded();
    }
}
