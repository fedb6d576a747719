/*
 * Presents a purchase-order subtotal line to the UI, caching the typed business object whenever it
 * changes so the distribution amounts can read its subtotal and tax figures. When the parent
 * purchase is tax inclusive, the tax subtotal is added to both the local and the foreign amount.
 */
using VALNEVIK.Huxley.API.AccountRight;
using VALNEVIK.Huxley.API.AccountRight.Extensions;
using VALNEVIK.Huxley.API.Base;
using VALNEVIK.Huxley.API.Components.Entities.Lines;
using VALNEVIK.Huxley.API.Components.Facades.AccountRight;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Specialised;
using VALNEVIK.Huxley.UI.API.Attributes;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Lines;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseOrderSubTotalLine : UIPurchaseOrderLineBase, IUIEntity<IPurchaseOrderSubTotalLine>, IUISubTotalLine
    {
        /// <summary>
        /// Typed copy of the business object, reassigned in OnBusinessObjectChanged and read by
        /// every amount property below.
        /// </summary>
        private IPurchaseOrderSubTotalLine _subTotalLine;
        #region Constructors

        public UIPurchaseOrderSubTotalLine() { }

        public UIPurchaseOrderSubTotalLine(IPurchaseOrderSubTotalLine purchaseOrderLine) : base(purchaseOrderLine) { }

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // Runs after the base update; the getter uses an as cast, so this is null when the
            // object is not a subtotal line.
            _subTotalLine = BusinessObject;
        }

        #endregion


        public new IPurchaseOrderSubTotalLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseOrderSubTotalLine; }
        }


        public void InjectBusinessObject(IPurchaseOrderSubTotalLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #region Distribution Events

        public IUIAmount Amount
        {
            get
            {
                // The tax is added onto this built object. For example, subtotal 100 with tax 10
                // on a tax-inclusive purchase gives 110; otherwise it stays 100.
                var amount = BuildUIObject<IAmount, UISummaryAmount>(_subTotalLine.SubTotal);
                IUIAmount taxAmount = TaxAmount;
                if (taxAmount != null)
                {
                    amount.Value += taxAmount.Value;
                }
                return amount;
            }
        }

        public decimal AmountForeign
        {
            // Mirrors Amount in foreign currency; TaxAmountForeign adds zero unless the purchase
            // is tax inclusive.
            get { return _subTotalLine.SubTotalForeign + TaxAmountForeign; }
        }

        public IUIAmount TaxAmount
        {
            get
            {
                // Null tells Amount to add nothing, when there is no parent purchase, no cached
                // line, or the purchase is tax exclusive.
                return ((ParentPurchase != null) && ParentPurchase.IsTaxInclusive && (_subTotalLine != null))
                    ? BuildUIObject<IAmount, UISummaryAmount>(_subTotalLine.TaxSubTotal)
                    : null;
            }
        }

        public decimal TaxAmountForeign
        {
            get
            {
                return ((ParentPurchase == null) || !ParentPurchase.IsTaxInclusive || (_subTotalLine == null))
                    ? decimal.Zero
                    : _subTotalLine.TaxSubTotalForeign;
            }
        }

        #endregion
    }
}
