// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Banking
{
    public enum ImportResultType
    {
    }
}
