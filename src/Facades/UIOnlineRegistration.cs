/*
 * Plain settable property bag carrying online payment, surcharge and application registration
 * statuses for the UI, with no logic of its own.
 */
using VALNEVIK.Huxley.API.Enums.OnlinePayments;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades
{
    public class UIOnlineRegistration : IUIOnlineRegistration
    {
        public OnlinePaymentsRegistrationStatus OnlinePaymentsRegistrationStatus { get; set; }
        public bool OipBpayMerchantDefault { get; set; }
        public bool OipMerchantDefault { get; set; }
        public CustomerPaymentSurchargingRegistrationStatus OipSurchargeToggle { get; set; }
        public T2pApplicationStatusType T2pApplicationStatus { get; set; }
    }
}
