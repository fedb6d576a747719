/*
 * Wraps an IPaymentDetails business object for payment entry and exposes the payment method three
 * ways: as a raw ID, a lookup, and a full UIPaymentMethod. The ID is the shared state, and 0 means
 * no method. The two cached objects are cleared or rebuilt when one of those properties changes
 * the ID. Choosing a full payment method also blanks the bank, cheque or card fields on the same
 * business object through short-lived UIBankPaymentDetail and UICardPaymentDetails wrappers. Clone
 * copies the ID, the notes and any matching bank or card fields into a fresh details object, and
 * the Convert methods rewrap the same business object as bank or card details.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{

    #region Using Directives

    using System.Linq;

    using VALNEVIK.Huxley.UI.Model.Context;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.Utilities.Extensions;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.PaymentDetail;
    using VALNEVIK.Huxley.UI.API.Core;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.ValueObjects;
    using VALNEVIK.Huxley.API.Services.Core;
    using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
    using VALNEVIK.Huxley.ApplicationServices.Container.Concrete;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.UI.Model.Facades.Cards;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

    #endregion Using Directives

    public class UIPaymentDetails : UIObject<IPaymentDetails>
    {
        #region Private Fields

        /// <summary>
        /// Cache for PaymentMethodLookup; the PaymentMethodId setter rebuilds it when the ID
        /// changes, and the PaymentMethod setter clears it.
        /// </summary>
        private UIPaymentMethodLookup _paymentMethodLookup;

        /// <summary>
        /// Cache for PaymentMethod; the PaymentMethodId and PaymentMethodLookup setters clear it so
        /// that the next get resolves it again.
        /// </summary>
        private UIPaymentMethod _paymentMethod;

        #endregion Private Fields

        public UIPaymentDetails(IPaymentDetails paymentDetails) : base(paymentDetails)
        {
        }

        #region Public Properties

        public int PaymentMethodId
        {
            get
            {
                return this.BusinessObject.PaymentMethodId;
            }
            set
            {
                // Compares with the current value before writing, so setting the same ID keeps
                // both caches. For example, 4 to 4 leaves them alone, while 4 to 7 drops
                // _paymentMethod and rebuilds the lookup for 7.
                bool changed = value != this.PaymentMethodId;
                this.BusinessObject.PaymentMethodId = value;
                if (changed)
                {
                    _paymentMethod = null;
                    // Rebuilt eagerly even when the new ID is 0, whereas the lookup getter skips
                    // building for 0.
                    _paymentMethodLookup = this.BuildLookup<UIPaymentMethodLookup, IPaymentMethodLookup>(this.BusinessObject.PaymentMethodId);
                }
            }
        }

        public string Notes
        {
            get
            {
                return BusinessObject.Notes;
            }
            set
            {
                BusinessObject.Notes = value;
            }
        }

        #region Lookup
        public UIPaymentMethodLookup PaymentMethodLookup
        {
            get
            {
                // Builds only for a non-zero ID; with 0 it returns whatever is cached.
                if (_paymentMethodLookup == null && this.PaymentMethodId != 0)
                {
                    _paymentMethodLookup = this.BuildLookup<UIPaymentMethodLookup, IPaymentMethodLookup>(
                            this.BusinessObject.PaymentMethodId);
                }

                return _paymentMethodLookup;
            }

            set
            {
                this._paymentMethodLookup = value;
                // Dropping the full method makes PaymentMethod resolve again for the new ID.
                this._paymentMethod = null;

                if (value != null)
                {
                    this.BusinessObject.PaymentMethodId = value.Id;
                }
                else
                {
                    // Null clears the ID to 0, the no-method value the getters check for.
                    this.BusinessObject.PaymentMethodId = 0;
                }
            }
        }

        [BusinessEntityPropertyMapping("PaymentMethodId")]
        public UIPaymentMethod PaymentMethod
        {
            get
            {
                // Resolution order is the receive-money container's list, then the sale order
                // container, then the payment method service; the first hit is cached and
                // returned.
                if (_paymentMethod == null && PaymentMethodId != 0)
                {
                    var receiveMoneyContext = this.Context as ReceiveMoneyContext;

                    if (receiveMoneyContext != null)
                    {
                        var paymentContainer = receiveMoneyContext.GetContainerObject();

                        if (paymentContainer != null && paymentContainer.AllPaymentMethods != null)
                        {
                            // Matches by ID in AllPaymentMethods. With no match, no container or
                            // no list, control falls through to the later sources.
                            var selectedPaymentMethod = paymentContainer.AllPaymentMethods.FirstOrDefault(i => i.Id == BusinessObject.PaymentMethodId);

                            if (selectedPaymentMethod != null)
                            {
                                this._paymentMethod = this.BuildUIObject<IPaymentMethod, UIPaymentMethod>(selectedPaymentMethod);

                                return _paymentMethod;
                            }
                        }
                    }

                    if (this.Context is EnterSaleContext)
                    {
                        var saleOrderContainer = ((EnterSaleContext)this.Context).GetContainerObject() as ISaleOrderContainer;

                        if (saleOrderContainer != null)
                        {
                            // Takes the container's own PaymentMethod as it is; its Id is not
                            // compared with PaymentMethodId here.
                            var paymentMethodFromContainer = saleOrderContainer.PaymentMethod;

                            if (paymentMethodFromContainer != null)
                            {
                                this._paymentMethod = this.BuildUIObject<IPaymentMethod, UIPaymentMethod>(paymentMethodFromContainer);

                                return _paymentMethod;
                            }
                        }
                    }

                    // Final fallback, which loads by ID through IPaymentMethodService for any
                    // other context or when the earlier sources found nothing.
                    this._paymentMethod = this.BuildUIObject<IPaymentMethodService, IPaymentMethod, UIPaymentMethod>(BusinessObject.PaymentMethodId);
                }

                return _paymentMethod;
            }

            set
            {
                this._paymentMethod = value;
                // The lookup is dropped so that PaymentMethodLookup rebuilds it from the new ID on
                // its next non-zero read.
                this._paymentMethodLookup = null;

                if (value != null)
                {
                    this.BusinessObject.PaymentMethodId = value.Id;
                }
                else
                {
                    this.BusinessObject.PaymentMethodId = 0;
                    // Returns before the clearing below, so assigning null leaves the bank and
                    // card fields as they were.
                    return;
                }

                // Blanks fields by the chosen type: bank or cheque clears account name, account
                // number, bank number and cheque number; credit card clears card name, number and
                // auth code; any other type clears both sets.
                if (value.MethodType == PaymentType.Bank || value.MethodType == PaymentType.Cheque)
                {
                    // The wrapper serves only to write the blanks through to BusinessObject and is
                    // not kept.
                    UIBankPaymentDetail paymentDetail = new UIBankPaymentDetail(BusinessObject as IBankPaymentDetails);
                    paymentDetail.AccountName = string.Empty;
                    paymentDetail.AccountNumber = string.Empty;
                    paymentDetail.BankNumber = string.Empty;
                    paymentDetail.ChequeNumber = string.Empty;
                }
                else if (value.MethodType == PaymentType.CreditCard)
                {
                    // The same write-through wrapper, used for the card fields.
                    UICardPaymentDetails paymentDetail = new UICardPaymentDetails(BusinessObject as ICardPaymentDetails);
                    paymentDetail.CardName = string.Empty;
                    paymentDetail.CardNumber = string.Empty;
                    paymentDetail.AuthCode = string.Empty;
                }
                else
                {
                    IPaymentDetails businessobject = BusinessObject as IPaymentDetails;
                    #region Clearing BSB, cheque, card details.
                    UIBankPaymentDetail bankPaymentDetail = new UIBankPaymentDetail(businessobject as IBankPaymentDetails);
                    bankPaymentDetail.AccountName = string.Empty;
                    bankPaymentDetail.AccountNumber = string.Empty;
                    bankPaymentDetail.BankNumber = string.Empty;
                    bankPaymentDetail.ChequeNumber = string.Empty;

                    UICardPaymentDetails cardPaymentDetail = new UICardPaymentDetails(businessobject as ICardPaymentDetails);
                    cardPaymentDetail.CardName = string.Empty;
                    cardPaymentDetail.CardNumber = string.Empty;
                    cardPaymentDetail.AuthCode = string.Empty;
                    #endregion
                }
            }
        }
        #endregion Lookup
        #endregion Public Properties

        #region Public Methods
        public bool HasErrors()
        {
            // Validates the business object viewed as ICardPaymentDetails and returns true when
            // any result has Severity.Error; results of other severities are not counted.
            return this.ValidationService.Validate((BusinessObject as ICardPaymentDetails)).Count(x => x.Severity == Severity.Error) > 0;
        }
        #endregion Public Methods

        #region Private Methods
        private UIPaymentDetails Clone(IPaymentDetails newPaymentDetails, IValidator validator)
        {
            // Writes into the caller's object in place, starting with the ID and notes, and wraps
            // that same object at the end.
            newPaymentDetails.PaymentMethodId = this.BusinessObject.PaymentMethodId;
            newPaymentDetails.Notes = this.BusinessObject.Notes;

            // Bank fields are copied only when both source and target are bank details. The card
            // block below follows the same rule, and both blocks run for an object that implements
            // both interfaces.
            if (newPaymentDetails is IBankPaymentDetails && BusinessObject is IBankPaymentDetails)
            {
                var bankPaymentDetails = newPaymentDetails as IBankPaymentDetails;
                var bankPaymentDetailCurrent = BusinessObject as IBankPaymentDetails;

                bankPaymentDetails.AccountName = bankPaymentDetailCurrent.AccountName;
                bankPaymentDetails.AccountNumber = bankPaymentDetailCurrent.AccountNumber;
                bankPaymentDetails.BankNumber = bankPaymentDetailCurrent.BankNumber;
                bankPaymentDetails.ChequeNumber = bankPaymentDetailCurrent.ChequeNumber;
                bankPaymentDetails.ChequeNumber = bankPaymentDetailCurrent.ChequeNumber;
            }

            if (newPaymentDetails is ICardPaymentDetails && BusinessObject is ICardPaymentDetails)
            {
                var cardPaymentDetails = newPaymentDetails as ICardPaymentDetails;
                var cardPaymentDetailCurrent = BusinessObject as ICardPaymentDetails;
                cardPaymentDetails.CardName = cardPaymentDetailCurrent.CardName;
                cardPaymentDetails.CardNumber = cardPaymentDetailCurrent.CardNumber;
                cardPaymentDetails.AuthorisationCode = cardPaymentDetailCurrent.AuthorisationCode;
            }

            // The new facade shares this facade's context but uses the validator passed in.
            var uiPaymentDetails = new UIPaymentDetails(newPaymentDetails);
            uiPaymentDetails.SetContext(this.Context);
            uiPaymentDetails.SetValidator(validator);
            return uiPaymentDetails;
        }

        /// <summary>
        /// Selects the service a clone is prepared for; the Clone overloads below handle both
        /// values in the same way.
        /// </summary>
        public enum PaymentDetailsServices
        {
            CashReceipt, RecievePayment
        }

        public UIPaymentDetails Clone(UIPaymentDetails.PaymentDetailsServices serviceType, IPaymentDetails newPaymentDetails)
        {
            // Both enum values resolve ICashReceiptService as the validator.
            IValidator validationService = null;

            if (serviceType == PaymentDetailsServices.CashReceipt)
            {
                validationService = this.Context.CreateService<ICashReceiptService>();
            }
            else
                if (serviceType == PaymentDetailsServices.RecievePayment)
                {
                    validationService = this.Context.CreateService<ICashReceiptService>();
                }
            return Clone(newPaymentDetails, validationService);
        }

        public UIPaymentDetails Clone(UIPaymentDetails.PaymentDetailsServices serviceType)
        {
            // Both branches get a fresh details object from ICashReceiptServiceLocalTax, used as
            // an ICashReceiptService, and then hand it to the two-argument Clone.
            IPaymentDetails newPaymentDetails = null;

            if (serviceType == PaymentDetailsServices.CashReceipt)
            {
                newPaymentDetails = ((ICashReceiptService)Context.CreateService<ICashReceiptServiceLocalTax>()).GetNewPaymentDetails();
            }

            if (serviceType == PaymentDetailsServices.RecievePayment)
            {
                newPaymentDetails = ((ICashReceiptService)Context.CreateService<ICashReceiptServiceLocalTax>()).GetNewPaymentDetails();
            }
            return Clone(serviceType, newPaymentDetails);
        }

        public static UIBankPaymentDetail ConvertToBankDetails(UIPaymentDetails pd)
        {
            // Wraps the same business object rather than a copy, so edits made through the result
            // change this payment's details; the context and validator carry over.
            UIBankPaymentDetail bankPaymentDetails = new UIBankPaymentDetail(pd.BusinessObject as IBankPaymentDetails);
            bankPaymentDetails.SetContext(pd.Context);
            bankPaymentDetails.SetValidator(pd.ValidationService);
            return bankPaymentDetails;
        }

        public static UICardPaymentDetails ConvertToCardDetails(UIPaymentDetails pd)
        {
            // Same sharing as ConvertToBankDetails, viewed as card details.
            UICardPaymentDetails cardPaymentDetails = new UICardPaymentDetails(pd.BusinessObject as ICardPaymentDetails);
            cardPaymentDetails.SetContext(pd.Context);
            cardPaymentDetails.SetValidator(pd.ValidationService);
            return cardPaymentDetails;
        }
        #endregion Private Methods
    }
}
