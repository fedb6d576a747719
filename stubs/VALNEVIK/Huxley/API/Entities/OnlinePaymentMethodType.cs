// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// How a customer may pay an invoice online.
    /// </summary>
    public enum OnlinePaymentMethodType
    {
        None,
        PayPal,
        DirectCardPayment,
    }
}
