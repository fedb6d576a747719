// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Security.Licensing
{
    public interface IBRVPolicy
    {
    }
}
