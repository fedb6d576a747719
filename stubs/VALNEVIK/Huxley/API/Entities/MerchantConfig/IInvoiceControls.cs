// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Entities.MerchantConfig
{
    public interface IInvoiceControls
    {
        bool ShareEmail { get; }
        DateTime? GracePeriodEndDate { get; }
    }
}
