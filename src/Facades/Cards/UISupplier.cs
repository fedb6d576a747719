/*
 * Wraps a supplier card for the UI and exposes its history, buying, payment and refund details as
 * UI wrappers. Payment history is fetched from the presentation card file service by the
 * supplier's Id and held in PaymentHistory after the first read. Buying details are built once and
 * kept in a field. Payment and refund details are built anew on each read.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.SharedConstants;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using IAPIPresService=VALNEVIK.Huxley.Presentation.API;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UISupplier : UICard, IUIEntity<ISupplier>
    {
        private UISupplierBuyingDetails supplierBuyingDetails;

        public UISupplier(ISupplier supplier)
            : base(supplier)
        {}

        /// <summary>
        /// Casts with as, so if the wrapped card is not an ISupplier this is null and every member
        /// that reads BusinessObject throws NullReferenceException.
        /// </summary>
        public new ISupplier BusinessObject
        {
            get { return base.BusinessObject as ISupplier; }
        }

        public void InjectBusinessObject(ISupplier businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public UIPaymentHistory History
        {
            get
            {
                // Fetches only while PaymentHistory is null; if the built history is null, the
                // service is called again on the next read.
                if (PaymentHistory == null)
                {
                    ICardPaymentHistory paymentHistory = PresenationCardService.GetCardPaymentHistory(BusinessObject.Id);
                    PaymentHistory = BuildUIObject<ICardPaymentHistory, UIPaymentHistory>(paymentHistory);
                }

                return PaymentHistory;
            }
        }

        public UISupplierBuyingDetails BuyingDetails
        {
            get
            {
                if (supplierBuyingDetails == null)
                {
                    supplierBuyingDetails = BuildUIObject<ISupplierBuyingDetails, UISupplierBuyingDetails>(BusinessObject.BuyingDetails);
                }

                return supplierBuyingDetails;
            }
        }

        public UISupplierPaymentDetails PaymentDetails
        {
            // No field holds this; each read calls BuildUIObject again over
            // BusinessObject.PaymentDetails.
            get { return BuildUIObject<ISupplierPaymentDetails, UISupplierPaymentDetails>(BusinessObject.PaymentDetails); }
        }

        public UIPaymentDetails RefundDetails
        {
            get { return BuildUIObject<IPaymentDetails, UIPaymentDetails>(BusinessObject.RefundDetails); }
        }

        IAPIPresService.IPresentationCardFileService PresenationCardService
        {
            // A service is requested from Context on every access of this property.
            get { return Context.CreateService<IAPIPresService.IPresentationCardFileService>(false); }
        }
    }
}
