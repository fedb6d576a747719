// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.Connection
{
    public interface IRemoteConnectionManager
    {
    }
}
