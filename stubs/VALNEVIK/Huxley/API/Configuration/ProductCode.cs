// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Configuration
{
    public enum ProductCode
    {
        None,
        NZStd,
        NZPlat,
        PayrollSE,
    }
}
