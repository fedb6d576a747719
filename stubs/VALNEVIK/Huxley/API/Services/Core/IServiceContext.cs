// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Core
{
    public interface IServiceContext
    {
    }
}
