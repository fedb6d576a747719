// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums.OnlinePayments
{
    public enum CustomerPaymentSurchargingRegistrationStatus
    {
        None
    }
}
