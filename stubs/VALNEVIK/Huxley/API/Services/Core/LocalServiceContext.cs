// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Core
{
    /// <summary>
    /// The service context of a company file opened directly on this machine rather than
    /// through a company-file server.
    /// </summary>
    public class LocalServiceContext : IServiceContext
    {
    }
}
