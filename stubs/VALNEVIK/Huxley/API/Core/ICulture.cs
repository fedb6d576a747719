// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public interface ICulture
    {
    }
}
