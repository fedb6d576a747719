/*
 * Exposes a purchase-quote subtotal line to the UI, caching the typed business object whenever it
 * changes and adding the subtotal tax to the amounts only when the parent quote is tax-inclusive.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting.ItemTracking;
using VALNEVIK.Huxley.API.Services.Tax;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Interfaces;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseQuoteSubTotalLine : UIPurchaseQuoteLineBase, IUIEntity<IPurchaseQuoteSubTotalLine>, IUISubTotalLine
    {
        IPurchaseQuoteSubTotalLine _subTotalLine;

        public UIPurchaseQuoteSubTotalLine()
        {
        }

        public UIPurchaseQuoteSubTotalLine(IPurchaseQuoteSubTotalLine purchaseQuoteLine)
            : base(purchaseQuoteLine)
        {
        }

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // Cached through the typed BusinessObject, so it is null when the wrapped object is
            // not a subtotal line; every amount property reads this field.
            _subTotalLine = BusinessObject;
        }

        public new IPurchaseQuoteSubTotalLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseQuoteSubTotalLine; }
        }

        public void InjectBusinessObject( IPurchaseQuoteSubTotalLine businessObject )
        {
            base.InjectBusinessObject( businessObject );
        }

        public IUIAmount Amount
        {
            get
            {
                // Tax is folded into the built amount, so a subtotal of 100 with tax of 10 shows
                // 110 on a tax-inclusive quote and 100 otherwise.
                var result = BuildUIObject<VALNEVIK.Huxley.API.Core.IAmount, UISummaryAmount>(_subTotalLine.SubTotal);

                IUIAmount taxAmount = TaxAmount;

                if (taxAmount != null)
                {
                    result.Value += taxAmount.Value;
                }

                return result;
            }
        }
        
        public decimal AmountForeign
        {
            // TaxAmountForeign is 0 unless the quote is tax-inclusive, leaving the foreign
            // subtotal alone in that case.
            get { return _subTotalLine.SubTotalForeign + TaxAmountForeign; }
        }

        public IUIAmount TaxAmount
        {
            get
            {
                // Null until a parent quote has been injected and for tax-exclusive quotes, which
                // Amount treats as no tax to add.
                if (ParentPurchase != null && ParentPurchase.IsTaxInclusive && _subTotalLine != null)
                {
                    return BuildUIObject<VALNEVIK.Huxley.API.Core.IAmount, UISummaryAmount>(_subTotalLine.TaxSubTotal);
                }
                return null;
            }
        }

        public decimal TaxAmountForeign
        {
            get
            {
                if (ParentPurchase == null || !ParentPurchase.IsTaxInclusive || _subTotalLine == null)
                {
                    return 0;
                }

                return _subTotalLine.TaxSubTotalForeign;
            }
        }
    }
}
