// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.MerchantConfig;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// What the online invoice service allows for the company's invoices.
    /// </summary>
    public interface IInvoiceControlsContainer
    {
        IInvoiceControls Controls { get; }
    }
}
