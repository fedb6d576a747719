// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ApplicationServices.ApplicationSetting
{
    public class SaleEventItemLineObject
    {
    }
}
