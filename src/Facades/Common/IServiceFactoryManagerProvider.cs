/*
 * Supplies a service factory manager for a given connection.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public interface IServiceFactoryManagerProvider
    {
        IServiceFactoryManager GetServiceFactoryManager(IConnection connection);
    }
}
