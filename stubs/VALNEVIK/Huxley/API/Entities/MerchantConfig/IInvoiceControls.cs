// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.MerchantConfig
{
    public interface IInvoiceControls
    {
    }
}
