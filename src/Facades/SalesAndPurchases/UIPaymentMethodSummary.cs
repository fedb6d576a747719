/*
 * Read-only UI view of a payment method summary. Id and Description pass through, MethodType casts
 * the summary's PaymentMethodType to the PaymentType enum, and MethodTypeText localises that type.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Utilities;

    public class UIPaymentMethodSummary : UIObject<IPaymentMethodSummary>
    {
        public UIPaymentMethodSummary(IPaymentMethodSummary summary)
            : base(summary)
        {
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
        }

        public PaymentType MethodType
        {
            get
            {
                return (PaymentType)BusinessObject.PaymentMethodType;
            }
        }

        public string MethodTypeText
        {
            get
            {
                // The text is looked up from the cast type against the context's product profile
                // on every read.
                return MethodType.GetLocalisedText(Context.ProductProfile);
            }
        }
    }
}
