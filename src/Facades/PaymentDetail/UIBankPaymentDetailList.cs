/*
 * Typed list of bank payment detail wrappers. The parameterless constructor starts empty, and the
 * other hands the business objects to the base UIObjectList constructor.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.PaymentDetail
{
    using VALNEVIK.Huxley.API.ValueObjects;
    using Base;
    using System.Collections.Generic;

    public class UIBankPaymentDetailList : UIObjectList<UIBankPaymentDetail, IBankPaymentDetails>
    {
        #region Constructors

        public UIBankPaymentDetailList()
        {
        }

        public UIBankPaymentDetailList(IEnumerable<IBankPaymentDetails> paymentDetails) : base(paymentDetails)
        {
        }
        #endregion
    }

}
