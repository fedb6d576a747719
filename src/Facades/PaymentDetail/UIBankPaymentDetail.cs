/*
 * Wraps a bank payment details business object for the UI. Each property reads and writes straight
 * through to the wrapped object, and attributes tie the properties to business entity property
 * names. Validation runs the base class's validation service over the whole object and wraps each
 * result for the UI. Nothing is cached here, so every get reflects the business object's current
 * state.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.PaymentDetail
{
    using VALNEVIK.Huxley.API.ValueObjects;
    using Framework.BusinessRules;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using System.Collections.Generic;
    using System.Linq;

    public class UIBankPaymentDetail : Cards.UIPaymentDetails, IUIObject<IBankPaymentDetails>
    {
        #region Constructors

        public UIBankPaymentDetail(IBankPaymentDetails paymentDetails) : base(paymentDetails)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Hides the base property and casts it with as, so this yields null when the injected
        /// object is not an IBankPaymentDetails, and the accessors below would then throw.
        /// </summary>
        public new IBankPaymentDetails BusinessObject
        {
            get { return base.BusinessObject as IBankPaymentDetails; }
        }
        
        public new void InjectBusinessObject(IBankPaymentDetails businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        [BusinessEntityPropertyMapping("BankNumber")]
        public string BankNumber
        {
            get
            {
                return BusinessObject.BankNumber;
            }
            set
            {
                BusinessObject.BankNumber = value;
            }
        }

        [BusinessEntityPropertyMapping("AccountNumber")]
        public string AccountNumber
        {
            get
            {
                return BusinessObject.AccountNumber;
            }
            set
            {
                BusinessObject.AccountNumber = value;
            }
        }

        [BusinessEntityPropertyMapping("AccountName")]
        public string AccountName
        {
            get
            {
                return BusinessObject.AccountName;
            }
            set
            {
                BusinessObject.AccountName = value;
            }
        }

        [BusinessEntityPropertyMapping("ChequeNumber")]
        public string ChequeNumber
        {
            get
            {
                return BusinessObject.ChequeNumber;
            }
            set
            {
                BusinessObject.ChequeNumber = value;
            }
        }

        /// <summary>
        /// Results cover the whole business object rather than one property. Each UI result takes
        /// its property name from its own validation result, so two failing rules give two entries.
        /// </summary>
        public IEnumerable<IUIValidationResult> GetValidationResult(string propertyName)
        {
            // ToList runs validation once before the loop wraps the results.
            var results = this.ValidationService.Validate(this.BusinessObject).ToList();

            var uiValidations = new List<IUIValidationResult>();

            foreach (var result in results)
            {
                uiValidations.Add(new Framework.BusinessRules.UIValidationResult(this, result.PropertyName, result));
            }

            return uiValidations;
        }
        #endregion

    }
}
