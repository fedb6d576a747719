// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums.OnlinePayments;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// The company's registration with the online payment service.
    /// </summary>
    public interface IOnlinePaymentSettingsContainer
    {
        OnlinePaymentsRegistrationStatus OnlinePaymentsRegistrationStatus { get; }

        bool OipBpayMerchantDefault { get; }

        bool OipMerchantDefault { get; }

        CustomerPaymentSurchargingRegistrationStatus OipSurchargeToggle { get; }

        T2pApplicationStatusType T2pApplicationStatus { get; }
    }
}
