/*
 * Wraps a plain payment-options holder in a UI facade whose setters write straight through to the
 * wrapped object. A property-changed notification is raised only when the stored value actually
 * changes. The surcharge flag is shown as an integer choice instead of a nullable bool.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class PaymentOptions : IPaymentOptions
    {
        public int? OnlinePaymentMethod { get; set; }

        public bool? CanApplySurcharge { get; set; }

        public bool? CanApplyBPay { get; set; }
    }

    public class UIPaymentOptions : UIObject<PaymentOptions>
    {
        public UIPaymentOptions(PaymentOptions paymentOptions) : base(paymentOptions) { }

        [BusinessEntityPropertyMapping(nameof(PaymentOptions.OnlinePaymentMethod))]
        public int? OnlinePaymentMethod
        {
            get => BusinessObject.OnlinePaymentMethod;
            set
            {
                if (BusinessObject.OnlinePaymentMethod == value)
                {
                    return;
                }

                BusinessObject.OnlinePaymentMethod = value;
                InvokeUIPropertyChanged(nameof(OnlinePaymentMethod));
            }
        }

        [BusinessEntityPropertyMapping(nameof(PaymentOptions.CanApplySurcharge))]
        public int PaymentSurchargeApplyTo
        {
            // A null flag counts as true, so null reads as 0, true reads as 0 and false reads as
            // 1.
            get => (BusinessObject.CanApplySurcharge ?? true) ? 0 : 1;
            set
            {
                // Any value other than 0 stores false, so 1 and 7 both clear the flag; setting 0
                // while the flag is null stores true and notifies, since null differs from true.
                bool valueToSet = value == 0;
                if (BusinessObject.CanApplySurcharge == valueToSet)
                {
                    return;
                }

                BusinessObject.CanApplySurcharge = valueToSet;
                // The change is announced under the business name CanApplySurcharge, the same name
                // the mapping attribute above uses.
                InvokeUIPropertyChanged(nameof(PaymentOptions.CanApplySurcharge));
            }
        }

        [BusinessEntityPropertyMapping(nameof(PaymentOptions.CanApplyBPay))]
        public bool? CanApplyBPay
        {
            get => BusinessObject.CanApplyBPay;
            set
            {
                if (BusinessObject.CanApplyBPay == value)
                {
                    return;
                }

                BusinessObject.CanApplyBPay = value;
                InvokeUIPropertyChanged(nameof(CanApplyBPay));
            }
        }
    }
}
