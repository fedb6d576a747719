// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Configuration
{
    public enum ProductLevel
    {
        None,
    }
}
