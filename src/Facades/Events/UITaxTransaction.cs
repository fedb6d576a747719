/*
 * Exposes a tax transaction's date, collected flag, tax code, effective tax amounts and component
 * breakdown as read-only UI values. The component list and tax code are built from the business
 * object on first access and cached. Replacing the business object clears both caches and raises
 * property-change notifications, so bindings rebuild them from the new transaction. TotalAmount is
 * not cached and builds a new UIAmount on every read.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UITaxTransaction : UIEntity<ITaxTransaction>
    {
        #region - Private Variables -

        /// <summary>
        /// Lazy caches filled by the Component and TaxCode getters; null means the value is not
        /// built yet.
        /// </summary>
        private UITaxTransactionComponentList _component;
        private UITaxCode _taxCode;

        #endregion

        #region - Constructor -

        public UITaxTransaction(ITaxTransaction transaction) : base(transaction) { }

        #endregion

        #region - Overrides -

        protected override void OnBusinessObjectChanging(ITaxTransaction objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);

            // Clearing the caches forces the next read to rebuild from the injected transaction
            // instead of returning facades for the previous one.
            _component = null;
            _taxCode = null;

            InvokeUIPropertyChanged(ObjectDescriber.GetName(() => TaxCode));
            InvokeUIPropertyChanged(ObjectDescriber.GetName(() => Component));
        }

        #endregion

        #region - Public Properties -

        #region - Business Object Properties -

        [BusinessEntityPropertyMapping("Date")]
        public DateTime Date { get { return BusinessObject.Date; } }

        [BusinessEntityPropertyMapping("Component")]
        public UITaxTransactionComponentList Component
        {
            get
            {
                if (_component == null)
                    _component = this.BuildUIObject<ITaxTransactionComponent, UITaxTransactionComponentList>(BusinessObject.Component);

                return _component;
            }
        }

        [BusinessEntityPropertyMapping("TaxCodeId")]
        public UITaxCode TaxCode
        {
            get
            {
                // Built once from TaxCodeId. Later changes to TaxCodeId are not seen until the
                // business object is replaced.
                if (_taxCode == null)
                    _taxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.TaxCodeId);

                return _taxCode;
            }
        }

        #endregion

        #region - Non Property Based Properties -

        public IUIAmount TotalAmount { get { return this.BuildUIObject<IAmount, UIAmount>(BusinessObject.EffectiveTaxAmount); } }
        public decimal TotalAmountForeign { get { return BusinessObject.EffectiveTaxAmountForeign; } }

        public bool IsCollected { get { return BusinessObject.IsCollected; } }

        #endregion 

        #endregion
    }
}
