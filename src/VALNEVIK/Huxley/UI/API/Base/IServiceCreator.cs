using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Hands out the services of the company file (or the application) it belongs to.
    /// </summary>
    public interface IServiceCreator
    {
        TService CreateService<TService>(bool forceApplicationFileService = false) where TService : class, IServiceBase;
    }
}
