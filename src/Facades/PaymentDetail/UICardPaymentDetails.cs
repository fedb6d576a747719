/*
 * Wraps card payment details for the UI, passing each property straight through to the business
 * object. NameOnCard and CardName both read and write the same CardName field, so a change made
 * through either shows in the other. Only NameOnCard and AuthCode carry a business entity mapping
 * attribute.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.PaymentDetail
{
    using VALNEVIK.Huxley.API.ValueObjects;
    using VALNEVIK.Huxley.UI.API.Base;
    using Base;
    using System;

    public class UICardPaymentDetails : Cards.UIPaymentDetails, IUIObject<ICardPaymentDetails>
    {
        #region Constructors

        public UICardPaymentDetails(ICardPaymentDetails paymentDetails) : base(paymentDetails)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The as cast yields null for an object of another type, and the property accessors would
        /// then throw.
        /// </summary>
        public new ICardPaymentDetails BusinessObject
        {
            get { return base.BusinessObject as ICardPaymentDetails; }
        }
        
        public new void InjectBusinessObject(ICardPaymentDetails businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public String CardNumber
        {
            get
            {
                return BusinessObject.CardNumber;
            }
            set
            {
                BusinessObject.CardNumber = value;
            }
        }

        [BusinessEntityPropertyMapping("CardName")]
        public String NameOnCard
        {
            get
            {
                return BusinessObject.CardName;
            }
            set
            {
                BusinessObject.CardName = value;
            }
        }

        /// <summary>
        /// Same backing field as NameOnCard, but without the mapping attribute.
        /// </summary>
        public String CardName
        {
            get
            {
                return BusinessObject.CardName;
            }
            set
            {
                BusinessObject.CardName = value;
            }
        }

        /// <summary>
        /// Exposed as AuthCode, but mapped to and stored in the business property
        /// AuthorisationCode.
        /// </summary>
        [BusinessEntityPropertyMapping("AuthorisationCode")]
        public string AuthCode
        {
            get
            {
                return BusinessObject.AuthorisationCode;
            }
            set
            {
                BusinessObject.AuthorisationCode = value;
            }
        }
        #endregion
    }
}
