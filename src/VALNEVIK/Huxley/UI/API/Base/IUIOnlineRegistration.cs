/*
 * Declares the company's online payment registration as settable values: registration status,
 * merchant defaults, surcharge toggle and application status.
 */
using VALNEVIK.Huxley.API.Enums.OnlinePayments;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The company's registration for online payments.
    /// </summary>
    public interface IUIOnlineRegistration
    {
        OnlinePaymentsRegistrationStatus OnlinePaymentsRegistrationStatus { get; set; }

        bool OipBpayMerchantDefault { get; set; }

        bool OipMerchantDefault { get; set; }

        /// <summary>
        /// Shares its enum type with CustomerPaymentSurchargingRegistrationStatus on the company
        /// file.
        /// </summary>
        CustomerPaymentSurchargingRegistrationStatus OipSurchargeToggle { get; set; }

        T2pApplicationStatusType T2pApplicationStatus { get; set; }
    }
}
