// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API
{
    public class PurplePayResponse
    {
    }
}
