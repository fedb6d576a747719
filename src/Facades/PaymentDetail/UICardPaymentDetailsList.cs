/*
 * Typed list of card payment detail wrappers. The parameterless constructor starts empty, and the
 * other hands the business objects to the base UIObjectList constructor.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.PaymentDetail
{
    using VALNEVIK.Huxley.API.ValueObjects;
    using Base;
    using System.Collections.Generic;

    public class UICardPaymentDetailsList : UIObjectList<UICardPaymentDetails, ICardPaymentDetails>
    {
        #region Constructors
        public UICardPaymentDetailsList()
        {
        }

        public UICardPaymentDetailsList(IEnumerable<ICardPaymentDetails> paymentDetails) : base(paymentDetails)
        {
        }
        #endregion
    }
}
