/*
 * Specializes the card facade for customers by retyping the wrapped business object as ICustomer
 * and adding payment history, payment details and selling details. Payment history is fetched once
 * through the presentation card file service and kept in PaymentHistory. The details objects are
 * built from the business object on each read.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    /// <summary>
    /// UI represenation of Customer
    /// </summary>
    public class UICustomer : UICard, IUIEntity<ICustomer>
    {
        public UICustomer(ICustomer customer) : base(customer) { }

        /// <summary>
        /// Hides the base property with a typed view; the as cast yields null if the wrapped card
        /// is not an ICustomer.
        /// </summary>
        new public ICustomer BusinessObject
        {
            get
            {
                return base.BusinessObject as ICustomer;
            }
        }

        /// <summary>
        /// Typed overload that forwards to the base injection, so this signature accepts only an
        /// ICustomer.
        /// </summary>
        new public void InjectBusinessObject(ICustomer businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Calls the service with the customer's Id only while PaymentHistory is null; later reads
        /// return the kept object without another call.
        /// </summary>
        public UIPaymentHistory History
        {
            get
            {
                if (PaymentHistory == null)
                {
                    var history = PresenationCardService.GetCardPaymentHistory(this.BusinessObject.Id);
                    PaymentHistory = this.BuildUIObject<ICardPaymentHistory, UIPaymentHistory>(history);
                }
                return PaymentHistory;
            }
        }

        public UIPaymentDetails PaymentDetails
        {
            get
            {
                return this.BuildUIObject<IPaymentDetails, UIPaymentDetails>(BusinessObject.PaymentDetails);
            }
        }

        public UICustomerSellingDetails SellingDetails
        {
            get
            {
                return this.BuildUIObject<ICustomerSellingDetails, UICustomerSellingDetails>(BusinessObject.SellingDetails);
            }
        }

        #region Private Helper Methods
        /// <summary>
        /// Asks the Context for the service on every access.
        /// </summary>
        private IPresentationCardFileService PresenationCardService
        {
            get { return this.Context.CreateService<IPresentationCardFileService>(false); }
        }
        #endregion
    }

    public class UICustomerList : UIEntityList<UICustomer, ICustomer>
    {
        public UICustomerList() { }

        public UICustomerList(IEnumerable<ICustomer> customerList) : base(customerList) { }
    }
}
