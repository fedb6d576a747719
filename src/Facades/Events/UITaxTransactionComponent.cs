/*
 * Wraps a single tax transaction component for editing. Amount shows the stored value with its
 * sign reversed for InputTaxed and GstFree tax codes, and the setter reverses it back when
 * storing. The tax code facade is loaded lazily from TaxCodeId and cached, while Account lives
 * only in a UI field. Validation is adjusted so that the Amount property is never validated
 * through this facade.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UITaxTransactionComponent : UIEntity<ITaxTransactionComponent>
    {
        private UITaxCode _taxCode;
        private UIAccount _account;

        public UITaxTransactionComponent(ITaxTransactionComponent component) : base(component) { }

        protected override IEnumerable<IValidationResult> GetValidationResults(object businessObject, IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            // HACK: Tax basis amount should not be validated
            if (propertyNames != null && propertyNames.Count() == 1 && propertyNames.ElementAt(0) == "Amount")
                return null;

            // HACK: Amount should not be revalidated because tax basis amount validation has been skipped above and will return null.
            if (propertyNames != null) propertyNames = propertyNames.Where(x => !x.Equals("Amount"));
            return base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
        }

        #region - Public Properties -

        #region - Business Object Properties -

        /// <summary>
        /// Builds a new wrapper around BusinessObject.Amount on every access.
        /// </summary>
        public IUIMutableAmount AmountMutable { get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount); } }
        [BusinessEntityPropertyMapping("Amount")]
        [MultiCurrencyAmountMapping("Amount")]
        public decimal Amount
        {
            get
            {
                // Example: a stored value of 10 under an InputTaxed code reads as -10. Setting -10
                // stores 10 again, so the getter and setter round-trip. Reading requires
                // LinkedTaxCode to resolve to a tax code.
                var amount = AmountMutable.Value;
                if (LinkedTaxCode.CodeType == TaxCodeType.InputTaxed || LinkedTaxCode.CodeType == TaxCodeType.GstFree)
                {
                    amount = -1 * amount;
                }

                return amount;
            }
            set
            {
                // The opposite of above getter.
                if (LinkedTaxCode.CodeType == TaxCodeType.InputTaxed || LinkedTaxCode.CodeType == TaxCodeType.GstFree)
                {
                    AmountMutable.Value = (-1) * value;
                }
                else
                {
                    AmountMutable.Value = value;
                }
            }
        }

        public IUIMutableAmount TaxBasisAmountMutable { get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.TaxBasisAmount); } }
        [BusinessEntityPropertyMapping("TaxBasisAmount")]
        [MultiCurrencyAmountMapping("TaxBasisAmount")]
        public decimal TaxBasisAmount { get { return TaxBasisAmountMutable.Value; } }

        [BusinessEntityPropertyMapping("TaxCodeId")]
        public UITaxCode LinkedTaxCode
        {
            get
            {
                if (_taxCode == null)
                    _taxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.TaxCodeId);

                return _taxCode;
            }

            set
            {
                // Setting null clears the cache but leaves TaxCodeId unchanged, so the next read
                // rebuilds the code from the existing id.
                _taxCode = value;

                if (value != null)
                    BusinessObject.TaxCodeId = value.Id;
            }
        }

        public double Rate { get { return BusinessObject.Rate; } }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            // Only the private field is read and written, never the business object's AccountId,
            // so this stays null until assigned.
            get { return _account; }
            set
            {
                _account = value;
            }
        }

        #endregion 

        #endregion
    }
}
