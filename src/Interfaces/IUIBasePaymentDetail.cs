/*
 * Declares a card charge amount with payment details, a settable switch to update the customer's
 * stored payment details, and whether editing the payment method is allowed.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIBasePaymentDetail
    {
        decimal CardChargeAmount { get; }

        UIPaymentDetails PaymentDetails { get; }

        bool UpdateCustomerPaymentDetails { get; set; }

        bool IsEditPaymentMethodAllowed { get; }
    }
}
